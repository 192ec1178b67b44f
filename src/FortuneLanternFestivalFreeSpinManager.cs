/*
 * Plays the bonus popup for entering and leaving free spins. GoBonus plays an "In_" animation
 * numbered by the scatter count and, after EnterBonusTime, sets EnterClicked on the slot manager.
 * EndBonus writes the free-win total, plays "Out", resets the reel symbols after one second and
 * hides the popup.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class FortuneLanternFestivalFreeSpinManager : Singleton<FortuneLanternFestivalFreeSpinManager>
{
	[SerializeField] private TextMeshProUGUI m_ResultScore;
	[SerializeField] private GameObject m_BonusPopup;
	[SerializeField] private Animator m_PopupAnim;
	public float EnterBonusTime = 7.5f;
	public float EndBonusTime = 5.0f;

	public void GoBonus()
	{
		StartCoroutine(EnterBonus());
	}

	IEnumerator EnterBonus()
	{
		m_BonusPopup.SetActive(true);
		// The state number is the scatter count minus 3, so 3 scatters play "In_0" and 5 play
		// "In_2".
		m_PopupAnim.Play("In_" + (FortuneLanternFestivalSlotManager.instance.SpinResult.ScatterCount - 3));
		yield return new WaitForSeconds(EnterBonusTime);
		(FortuneLanternFestivalSlotManager.instance as FortuneLanternFestivalSlotManager).EnterClicked = true;
	}

	public void EndBonus()
	{
		StartCoroutine(DoEndBonus());
	}

	IEnumerator DoEndBonus()
	{
		m_ResultScore.text = string.Format("{0:##,##0}", FortuneLanternFestivalSlotManager.instance.GetFreeWins());
		m_PopupAnim.Play("Out");
		yield return new WaitForSeconds(1.0f);
		(FortuneLanternFestivalSlotMachine.instance as FortuneLanternFestivalSlotMachine).ReelInitDisplaySymbolsBonus(false);
		// The 1 s already waited is taken off, so the popup closes EndBonusTime seconds after the
		// start.
		yield return new WaitForSeconds(EndBonusTime - 1.0f);
		m_BonusPopup.SetActive(false);
	}
}
