/*
 * Drives one multiplier cell of a roulette display. It keeps the cell's value and writes it as "x"
 * plus the number into three text objects, and it toggles the select and hit markers. Start
 * records the original local positions of the first two texts, and SetSymbolMulti and
 * SetTextOrigin later restore those positions. MoveText hides the first two texts, tweens the
 * third one to a target, and hides it again once the tween's duration has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;

public class FortuneFullmoonBridgeRouletteSymbols : MonoBehaviour {
    [SerializeField] private GameObject HitSymbol;
		[SerializeField] private GameObject SelectSymbol;
	
    /// <summary>
    /// Holds the last value passed to SetSymbolMulti, and GetMulti returns it unchanged.
    /// </summary>
    private int m_Mymulti;

    [SerializeField] private TextMeshPro SymbolMultiText;
    [SerializeField] private TextMeshPro SymbolMultiTextNormal;
    [SerializeField] private TextMeshPro SymbolMultiTextThird;
    
    public bool isSelected = false;
    /// <summary>
    /// Filled in Start, so the restore calls depend on Start having run before them.
    /// </summary>
    private Vector3 TextLocalPosOrigin;
    private Vector3 TextLocalPosNormalOrigin;

    public void DoSelectSymbol(bool select)
	{
		SelectSymbol.SetActive(select);
	}
	
	public void DoHitSymbol(bool hit)
	{
		HitSymbol.SetActive(hit);
        // isSelected follows the hit marker, not the select marker; DoSelectSymbol never changes
        // it.
        isSelected = hit;
    }

	public void SetSymbolMulti(int multi)
	{
        SymbolMultiText.gameObject.SetActive(true);
        SymbolMultiTextNormal.gameObject.SetActive(true);
        SymbolMultiTextThird.gameObject.SetActive(false);
        SymbolMultiText.transform.localPosition = TextLocalPosOrigin;
        SymbolMultiTextNormal.transform.localPosition = TextLocalPosNormalOrigin;
        // The third text is placed on the main text's world position so that a later MoveText
        // tween starts from there.
        SymbolMultiTextThird.transform.position = SymbolMultiText.transform.position;

        m_Mymulti = multi;
        SymbolMultiText.text = "x" + multi.ToString();
        SymbolMultiTextNormal.text = "x" + multi.ToString();
        SymbolMultiTextThird.text = "x" + multi.ToString();

        SelectSymbol.SetActive(false);
        HitSymbol.SetActive(false);
        isSelected = false;

    }

    public int GetMulti()
    {
        return m_Mymulti;
    }

    public void MoveText(Transform target, float duration) {
        SymbolMultiTextNormal.gameObject.SetActive(false);
        SymbolMultiText.gameObject.SetActive(false);
        SymbolMultiTextThird.gameObject.SetActive(true);
        // The tween ends 0.2 units along world forward from the target, for example a target at
        // (1,2,0) gives (1,2,0.2).
        SymbolMultiTextThird.transform.DOMove(target.position + Vector3.forward * 0.2f, duration).SetEase(Ease.OutCubic);
        // The coroutine waits the same duration as the tween, so the third text disappears as it
        // arrives.
        StartCoroutine(TextDisable(duration));
    }

    private IEnumerator TextDisable(float dur)
    {
        yield return new WaitForSeconds(dur);

        SymbolMultiTextThird.gameObject.SetActive(false);
    }

    public void SetTextOrigin()
    {
        SymbolMultiText.gameObject.SetActive(true);
        SymbolMultiTextNormal.gameObject.SetActive(true);
        SymbolMultiTextThird.gameObject.SetActive(false);
        SymbolMultiText.transform.localPosition = TextLocalPosOrigin;
        // Unlike SetSymbolMulti, this leaves the normal text's position and both markers as they
        // are.
        SymbolMultiTextThird.transform.position = SymbolMultiText.transform.position;
    }

    void Start()
    {
        TextLocalPosOrigin = SymbolMultiText.transform.localPosition;
        TextLocalPosNormalOrigin = SymbolMultiTextNormal.transform.localPosition;
        SymbolMultiTextThird.transform.position = SymbolMultiText.transform.position;
    }
}
