using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UIShineEffect : MonoBehaviour
{
    private Material material;

    [SerializeField]
    private Vector2 Offset = Vector2.right * 1.4f;

    [SerializeField]
    private bool bAutoAni = true;

    //쉐이더의 Offset을 계속해서 변경해서 Shine Effect처럼 보이게
    void Start()
    {
        material = GetComponent<Image>().material;
        // Turned off so the shine image does not block clicks.
        GetComponent<Image>().raycastTarget = false;
    }


    void Update()
    {
        if (bAutoAni)
        {
            // Moves one unit per second. It wraps from below -1.4 back to 1.2, giving a cycle of
            // about 2.6 seconds.
            Offset.x -= Time.deltaTime;

            //메테리얼의 Offset을 계속해서 변경한다 shader에 있는 프로퍼티 이름을 넣어줘야 한다
            material.SetTextureOffset("_Effect", Offset);

            if (Offset.x < -1.4f)
            {
                Offset.x = 1.2f;
            }
        }
        else
        {
            material.SetTextureOffset("_Effect", Offset);
        }



    }
}
