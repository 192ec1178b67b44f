/*
 * Win-coin counter that tweens its text from the running total to the new total. It also starts
 * the payout sound and spawns a copy of the coin effect on each AddCoin.
 */
using UnityEngine;

public class FortuneDragonJackpotWinCoin : WinCoin
{
	public TMPro.TextMeshPro CoinPro;

	public GameObject coinEffectObject;

	public override void Clear()
	{
		CoinPro.gameObject.KillTween();
		CurrentCoin = 0L;
		CoinPro.text = string.Empty;
	}

	private void CoinAnimation()
	{
		if (!(coinEffectObject == null))
		{
			GameObject coinEffect = Object.Instantiate(coinEffectObject, base.transform);
			coinEffect.SetActive(true);
		}
	}

	public override void AddCoin(long coin, float duration = 0f, bool bSoundPlay = false)
	{
		coinLoopPlay = BaseSlotManager.Instance.IsCoinLoopPlay;
		coinEndOnePlay = BaseSlotManager.Instance.IsCoinEndOnePlay;
		payoutEnd = false;
		if (Singleton<BasePrizeManager>.Instance.IsBigWin())
		{
			// A big win forces both the loop and end-sound flags on, whatever the manager set.
			coinLoopPlay = true;
			coinEndOnePlay = true;
		}
		StartCoroutine(payoutsound(coin, duration, bSoundPlay));
		CoinAnimation();
		// The tween starts from the old CurrentCoin. The total is raised only after the tween is
		// created, and payoutEnd turns true when the tween ends.
		CoinPro.gameObject.AddTween(new TweenTextMeshPro(CurrentCoin, CurrentCoin + coin, duration, CoinToString, null).EndEvent(delegate
		{
			payoutEnd = true;
		}));
		CurrentCoin += coin;
	}

	public override void Stop()
	{
		CoinPro.gameObject.FlushTween();
	}
}
