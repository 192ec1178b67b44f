/*
 * Shows one column's bet as three numbers in a row (previous, current and next) and sends bet
 * changes to the slot machine for the column in m_MyIndex.
 */
using UnityEngine;

#pragma warning disable 414
public class FortuneCashBetText : MonoBehaviour {

	[SerializeField]
	private int m_MyIndex;

	[SerializeField]
	private int m_Max;

	[SerializeField]
	private int m_CurrentText;

	[SerializeField]
	private TextMesh[] m_MyText = new TextMesh[3];

	public int GetCurrent 
	{
		get
		{
			return m_CurrentText;
		}
	}

	public void ChangeNumber(int num)
	{
		((FortuneCashSlotMachine)Singleton<BaseSlotMachine>.a).SetSymbolBet (m_MyIndex,num);
		GameManager.SoundPlay (((FortuneCashSlotManager)BaseSlotManager.a).SOUND_BAT_CHANGE);
	}

	public void SetText(int newtext)
	{
		m_CurrentText = newtext;
		for (int i = 0; i < m_MyText.Length; ++i)
			m_MyText [i].text = (newtext + (i-1)).ToString();

		if (newtext - 1 < 0)
			m_MyText [0].text = m_Max.ToString ();
		if (newtext + 1 > m_Max)
			m_MyText [2].text = "0";

	}



}
