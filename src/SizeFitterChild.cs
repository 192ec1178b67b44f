/*
 * Every frame, in edit mode as well, sets this RectTransform's sizeDelta to the size of the box
 * that spans all the other active RectTransforms below it.
 */
using UnityEngine;

/// <summary>
/// 子供を含んだサイズにする
/// </summary>
[ExecuteInEditMode]
public class SizeFitterChild : MonoBehaviour {

    private void Update()
    {
        Vector4 result;
        result.x = float.MaxValue;
        result.y = float.MaxValue;
        result.w = float.MinValue;
        result.z = float.MinValue;

        RectTransform parent = gameObject.GetComponent<RectTransform>() ;
        // Each child's box is its anchoredPosition plus its rect, taken in its own parent's space;
        // w holds the largest x and z the largest y. Two children at x 0 and x 100, each spanning
        // -50 to 50, give a width of 150 - (-50) = 200.
        foreach (var rect in GetComponentsInChildren<RectTransform>())
        {
            if (rect != parent)
            {
                Debug.Log(rect.gameObject.name);
                result.x = Mathf.Min(result.x, rect.anchoredPosition.x + rect.rect.left);
                result.y = Mathf.Min(result.y, rect.anchoredPosition.y + rect.rect.top);
                result.w = Mathf.Max(result.w, rect.anchoredPosition.x + rect.rect.right);
                result.z = Mathf.Max(result.z, rect.anchoredPosition.y + rect.rect.bottom);
            }
        }

        parent.sizeDelta = new Vector2(result.w - result.x, result.z - result.y);

    }
}
