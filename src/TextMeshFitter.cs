using UnityEngine;

/// <summary>
/// Shrinks a TextMesh's character size as its text grows: up to maxLength characters fit at
/// maxSize, longer text shrinks in proportion, never below minSize.
/// </summary>
[RequireComponent(typeof(TextMesh))]
public class TextMeshFitter : MonoBehaviour
{
    public float minSize = 0.5f;
    public float maxSize = 1f;
    public int maxLength = 8;

    public float CurrentSize { get; private set; }

    public string text
    {
        get { return GetComponent<TextMesh>().text; }
        set
        {
            TextMesh textMesh = GetComponent<TextMesh>();
            textMesh.text = value;
            int length = string.IsNullOrEmpty(value) ? 0 : value.Length;
            CurrentSize = length <= maxLength ? maxSize : Mathf.Max(minSize, maxSize * maxLength / length);
            textMesh.characterSize = CurrentSize;
        }
    }
}
