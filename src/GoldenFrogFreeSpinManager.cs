/*
 * Runs the free-spin popups for the GoldenFrog slot. The enter popup shows a sprite for the
 * awarded spin count and stays open until a click. The result popup shows total free wins for a
 * fixed time, and the bonus-plus popup shows added spins. Completion is reported by setting
 * isFreeEnterPopupEnd or isScatterPopupEnd on GoldenFrogSlotManager. The click arrives through
 * GoldenFrogPopupManager, which sets this class's isFreeEnterPopupEnd.
 */
using System.Collections;
using UnityEngine;

public class GoldenFrogFreeSpinManager : Singleton<GoldenFrogFreeSpinManager>
{
	public enum PopupAnim
	{
		IN = 0,
		OUT = 1,
	}

	[SerializeField]
	GameObject BonusModePopup;

	[SerializeField]
	Animator BonusModePopupAnim;

	[SerializeField]
	TMPro.TextMeshPro ResultText;

	public float PopupShowTime = 1.0f;
	public float PopupShowCloseTime = 0.5f;
	public float ResultPopupShowTime = 4.0f;

	[SerializeField]
	Sprite[] FreeSpinsNum;
	[SerializeField]
	SpriteRenderer FreeSpinsRenderer;

	[SerializeField]
	Sprite[] AddFreeSpinsNum;
	[SerializeField]
	SpriteRenderer AddFreeSpinsRenderer;

	[SerializeField]
	GameObject BonusPlusPopup;

	public bool isFreeEnterPopupEnd = false;
	public float BonusPlusTimer = 1.67f;


	public void ShowPopup(int show)
	{
		switch (show)
		{
			case 0:
				GetFreespinsEnter();
				break;
			case 1:
				// "##,##0" groups thousands and still shows 0 for a zero win.
				ResultText.text = string.Format("{0:##,##0}", BaseSlotManager.instance.GetFreeWins());
				break;
		}

		BonusModePopup.SetActive(true);
		// The animation state name comes from the enum name, so 0 plays "IN" and 1 plays "OUT";
		// any value other than 0 takes the timed result path.
		BonusModePopupAnim.Play(((PopupAnim)show).ToString());
		if (show == 0)
		{
			StartCoroutine(DoShowPopup(show));
		}
		else
		{
			StartCoroutine(DoShowResultPopup(show));
		}
	}
	IEnumerator DoShowPopup(int show)
	{

		// Reset first so a click from an earlier popup cannot close this one; a click during the
		// PopupShowTime wait is still kept and honoured once that wait ends.
		isFreeEnterPopupEnd = false;

		yield return new WaitForSeconds(PopupShowTime);

		yield return new WaitUntil(() => isFreeEnterPopupEnd == true);
		BonusModePopupAnim.Play("Clicked");

		GameManager.SoundPlay(((GoldenFrogSlotManager)BaseSlotManager.instance).SOUND_FREESPIN_BUTTON);
		yield return new WaitForSeconds(PopupShowCloseTime);

		((GoldenFrogSlotManager)BaseSlotManager.instance).isFreeEnterPopupEnd = true;
		BonusModePopup.SetActive(false);
	}

	IEnumerator DoShowResultPopup(int show)
	{
		yield return new WaitForSeconds(ResultPopupShowTime);

		BonusModePopup.SetActive(false);
	}

	void GetFreespinsEnter()
	{
		switch (BaseSlotManager.instance.SpinResult.FreeSpin)
		{
			// 8, 15 and 25 spins select sprites 0, 1 and 2; any other count shows sprite 0.
			case 8:
				FreeSpinsRenderer.sprite = FreeSpinsNum[0];
				break;
			case 15:
				FreeSpinsRenderer.sprite = FreeSpinsNum[1];
				break;
			case 25:
				FreeSpinsRenderer.sprite = FreeSpinsNum[2];
				break;
			default:
				FreeSpinsRenderer.sprite = FreeSpinsNum[0];
				break;
		}
	}


	public void ShowBonusPlus(int count)
	{
		GetFreespinsPlus(count);

		BonusPlusPopup.SetActive(true);
		StartCoroutine(DoShowBonusPlus());
	}

	IEnumerator DoShowBonusPlus()
	{
		yield return new WaitForSeconds(BonusPlusTimer);

		BonusPlusPopup.SetActive(false);

		((GoldenFrogSlotManager)BaseSlotManager.instance).isScatterPopupEnd = true;
	}

	void GetFreespinsPlus(int count)
	{
		// 2 to 5 added spins select AddFreeSpinsNum slots 0 to 3.
		switch (count)
		{
			case 2:
				AddFreeSpinsRenderer.sprite = AddFreeSpinsNum[0];
				break;
			case 3:
				AddFreeSpinsRenderer.sprite = AddFreeSpinsNum[1];
				break;
			case 4:
				AddFreeSpinsRenderer.sprite = AddFreeSpinsNum[2];
				break;
			case 5:
				AddFreeSpinsRenderer.sprite = AddFreeSpinsNum[3];
				break;
			default:
				AddFreeSpinsRenderer.sprite = FreeSpinsNum[0];
				break;
		}
	}
}
