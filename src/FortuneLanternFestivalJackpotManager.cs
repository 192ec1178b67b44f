/*
 * Runs the cake-picking jackpot game. Show opens pick mode and, after the intro, makes every pick
 * accept clicks. Each click calls NowPickMap, which takes the next pot from
 * SpinResult.pickMode.Map, counts it in JackpotAdds and raises that pot's marker. When any pot
 * reaches three, the picks stop taking clicks and ClosePickmode plays the hits, the result popup
 * and the exit animations. It then resets the markers and sets EndPick on the slot manager.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class FortuneLanternFestivalJackpotManager : BaseJackpotManager
{
	[SerializeField] private FortuneLanternFestivalMarkers[] Markers;
	[SerializeField] private FortuneLanternFestivalJackpotPicks[] Picks;
	[SerializeField] private GameObject m_PickMode;
	[SerializeField] private GameObject m_PickModeSymbols;
	[SerializeField] private GameObject m_PickMarkerObj;
	[SerializeField] private Animator m_PickMarkerAnim;
	[SerializeField] private GameObject m_ResultPopup;
	[SerializeField] private GameObject[] m_ResultLevel;
	[SerializeField] private TextMeshProUGUI m_ResultScore;
	[SerializeField] private GameObject[] m_Winners;
	[SerializeField] private GameObject m_PickBackground;
	/// <summary>
	/// Position of the next Map entry to use; ResetMarkers sets it back to 0.
	/// </summary>
	private int m_NowPickmap = 0;
	[SerializeField] private Animator[] JackpotUIAnim;

	private int[] JackpotAdds = new int[5];
	public float CoinHitTimer = 3.0f;
	public float PopupShowTimer = 5.0f;

	public void ShowResultScore(int level)
	{
		m_ResultScore.text = string.Format("{0:##,##0}", FortuneLanternFestivalSlotManager.instance.SpinResult.JackpotWin);
		StartCoroutine(ShowResult(level));
	}

	IEnumerator ShowResult(int level)
	{
		m_PickBackground.SetActive(false);
		m_ResultPopup.SetActive(true);
		// The animator state is named by the pot number, so pot 2 plays "2".
		m_ResultPopup.GetComponent<Animator>().Play(level.ToString());
		yield return new WaitForSeconds(PopupShowTimer);
		m_ResultPopup.SetActive(false);
	}

	public void Show()
	{
		StartCoroutine(ShowPicks());
	}

	IEnumerator ShowPicks()
	{
		FortuneLanternFestivalPickCake.instance.ShowPickMode();
		m_PickMode.SetActive(true);
		// After 3 s of intro the board appears, and after another 1.5 s the picks start accepting
		// clicks.
		yield return new WaitForSeconds(3.0f);
		JackpotPop(true);
		m_PickBackground.SetActive(true);
		m_PickModeSymbols.SetActive(true);
		m_PickMarkerObj.SetActive(true);
		m_PickMarkerAnim.Play("Intro");
		GameManager.SoundBg((FortuneLanternFestivalSlotManager.instance as FortuneLanternFestivalSlotManager).SOUND_PICKMODE_BG);

		yield return new WaitForSeconds(1.5f);
		ReadyPicks();
	}

	void ResetMarkers()
	{
		for (int i = 0; i < JackpotAdds.Length; i++)
		{
			JackpotAdds[i] = 0;
		}

		for (int i = 0; i < Markers.Length; i++)
		{
			Markers[i].SetLevel(0);
		}
		m_NowPickmap = 0;
	}

	public void CheckJackpot(int pot)
	{
		m_PickMode.GetComponent<Animator>().SetTrigger("Hide");
		JackpotAdds[pot]++;
		Markers[pot].SetLevel(JackpotAdds[pot]);

		// Every pot is checked, not only the one just picked. Any pot at three or more stops the
		// picks and starts the closing sequence for that pot.
		for (int i = 0; i < JackpotAdds.Length; i++)
		{
			if (JackpotAdds[i] >= 3)
			{
				UnreadyPicks();
				StartCoroutine(ClosePickmode(i));
			}
		}
	}

	/// <summary>
	/// Timeline: 1 s, then the hit animations, then CoinHitTimer, then the result popup for
	/// PopupShowTimer, then the exit animations for 0.42 s, then cleanup. With the defaults that is
	/// 9.42 s.
	/// </summary>
	IEnumerator ClosePickmode(int pot)
	{
		yield return new WaitForSeconds(1.0f);
		HitCoins(pot);

		GameManager.SoundPlay((FortuneLanternFestivalSlotManager.instance as FortuneLanternFestivalSlotManager).SOUND_PICKMODE_HIT);
		yield return new WaitForSeconds(CoinHitTimer);
		GameManager.SoundBg((FortuneLanternFestivalSlotManager.instance as FortuneLanternFestivalSlotManager).SOUND_REEL_BG);
		// The reel music is reloaded and paused right away, while the popup sound plays.
		Sound.PauseBg();
		GameManager.SoundPlay((FortuneLanternFestivalSlotManager.instance as FortuneLanternFestivalSlotManager).SOUND_PICKMODE_POPUP_END);
		ShowResultScore(pot);
		yield return new WaitForSeconds(PopupShowTimer);
		m_PickMode.GetComponent<Animator>().Play("Out");
		m_PickMarkerAnim.Play("Out");
		for (int i = 0; i < Picks.Length; i++)
		{
			Picks[i].PickOut(pot);
		}
		yield return new WaitForSeconds(0.42f);
		
		Sound.Stop((FortuneLanternFestivalSlotManager.instance as FortuneLanternFestivalSlotManager).SOUND_PICKMODE_POPUP_END);
		
		JackpotPop(false);
		HitWinners(pot);
		m_ResultPopup.SetActive(false);
		m_PickMode.SetActive(false);
		m_PickModeSymbols.SetActive(false);
		m_PickMarkerObj.SetActive(false);
		ResetMarkers();
		(FortuneLanternFestivalSlotManager.instance as FortuneLanternFestivalSlotManager).EndPick = true;
		FortuneLanternFestivalPickCake.instance.ResetLevel();
	}

	void HitCoins(int pot)
	{
		for (int i = 0; i < Picks.Length; i++)
		{
			Picks[i].HitPicks(pot);
		}
	}

	void HitWinners(int pot)
	{
		// Only pots above 1 have a winner object, at index pot - 2. For example, pot 2 uses
		// m_Winners[0] and pot 4 uses m_Winners[2].
		if (pot > 1)
		{
			m_Winners[pot - 2].SetActive(true);
		}
	}

	public void StopHitWinners()
	{
		for (int i = 0; i < m_Winners.Length; i++)
		{
			m_Winners[i].SetActive(false);
		}
	}

	void ReadyPicks()
	{
		for (int i = 0; i < Picks.Length; i++)
		{
			Picks[i].Ready();
		}
	}

	void UnreadyPicks()
	{
		for (int i = 0; i < Picks.Length; i++)
		{
			Picks[i].UnReady();
		}
	}

	public int NowPickMap()
	{
		// Each click uses up one Map entry, so Map needs an entry for every pick until some pot
		// reaches three.
		int pot = (FortuneLanternFestivalSlotManager.instance as FortuneLanternFestivalSlotManager).SpinResult.pickMode.Map[m_NowPickmap];
		CheckJackpot(pot);
		m_NowPickmap++;
		return pot;
	}

	public void JackpotPop(bool pop)
	{
		for(int i = 0; i < JackpotUIAnim.Length; i++)
		{
			if (pop)
			{
				JackpotUIAnim[i].Play("Pop");
			}
			else
			{
				JackpotUIAnim[i].Play("Close");
			}
		}
	}
}
