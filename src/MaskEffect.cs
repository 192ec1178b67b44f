/*
 * Scrolls a mask texture over this sprite by writing Offset into the material's _Mask texture
 * offset every frame.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class MaskEffect : MonoBehaviour {

    public Vector2 Offset ;
	public Texture2D EffectImage;

    private void Awake()
    {
        var material = GetComponent<SpriteRenderer>().material;
        if (material == null)
        {
            material = new Material(Shader.Find("Custom/EffectMask"));
            material.SetTexture("_MainTex", GetComponent<SpriteRenderer>().sprite.texture);
            material.SetTexture("_Mask", EffectImage);
        }

    }

    private void Update()
    {
        // The offset is set to minus Offset each frame, so animating Offset moves the mask while
        // the sprite's main texture stays put.
        GetComponent<SpriteRenderer>().material.SetTextureOffset("_Mask", -Offset);
    }


}
