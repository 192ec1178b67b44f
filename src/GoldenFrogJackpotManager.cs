/*
 * Shows a jackpot popup for a given type. The type indexes both JackpotWinnerObj and JackpotWaiter
 * and also names the animation state, e.g. type 2 plays state "2". After that type's wait
 * everything is hidden and GoldenFrogSlotManager's JackpotPopupShowWaiter is set.
 */
using System.Collections;
using UnityEngine;

public class GoldenFrogJackpotManager : BaseJackpotManager
{
	[SerializeField]
	GameObject JackpotPopupObj;

	[SerializeField]
	GameObject[] JackpotWinnerObj;

	[SerializeField]
	Animator JackpotPopupAnim;

	[SerializeField]
	TMPro.TextMeshPro JackpotResult;

	public float[] JackpotWaiter;


	public void ShowJackpotPopuptype(int type, long win)
	{
		SetWinText(win);
		StopCoroutine(DoPopupShow(type));
		StartCoroutine(DoPopupShow(type));
	}

	void SetWinText(long win)
	{
		// Formats with group separators; a win of 0 shows "0".
		JackpotResult.text = string.Format("{0:##,##0}", win);
	}

	IEnumerator DoPopupShow(int type)
	{
		JackpotPopupObj.SetActive(true);
		JackpotWinnerObj[type].SetActive(true);
		JackpotPopupAnim.Play(type.ToString());

		yield return new WaitForSeconds(JackpotWaiter[type]);

		DeactiveAll();

		((GoldenFrogSlotManager)BaseSlotManager.instance).JackpotPopupShowWaiter = true;
	}

	void DeactiveAll()
	{
		JackpotPopupObj.SetActive(false);

		for (int i = 0; i < JackpotWinnerObj.Length; i++)
		{
			JackpotWinnerObj[i].SetActive(false);
		}
	}

}
