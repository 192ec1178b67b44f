/*
 * Shows accumulated winnings as text that counts up over a tween, and spawns an effect copy and
 * starts the payout sound on each addition. CurrentCoin advances right after the tween is queued,
 * so consecutive AddCoin calls count on from the new total. payoutEnd stays false until the
 * tween's end event fires.
 */
using TMPro;
using UnityEngine;
using DG.Tweening;

public class GangXiWinCoin : WinCoin
{
    public TextMeshPro CoinPro;
    public GameObject coinEffectObject;

    public override void Clear()
    {
        // Kills any running count-up first, so it cannot rewrite the cleared text.
        CoinPro.gameObject.KillTween();

        CurrentCoin = 0;
        CoinPro.text = string.Empty;
    }

    private void CoinAnimation()
    {
        if (coinEffectObject == null)
            return;

        // Each call spawns a fresh active copy parented to this object.
        GameObject coinEffectEffect = Instantiate(coinEffectObject, transform);
        coinEffectEffect.SetActive(true);
    }

    public override void AddCoin(long coin, float duration = .0f, bool bSoundPlay = false)
    {
        coinLoopPlay = BaseSlotManager.Instance.IsCoinLoopPlay;
        coinEndOnePlay = BaseSlotManager.Instance.IsCoinEndOnePlay;
        payoutEnd = false;
        // A big win forces both coin sound flags on, overriding the manager's settings.
        if (Singleton<BasePrizeManager>.Instance.IsBigWin())
        {
            coinLoopPlay = true; coinEndOnePlay = true;
        }
        StartCoroutine(payoutsound(coin, duration, bSoundPlay));
        CoinAnimation();
        CoinPro.gameObject.AddTween(
            new TweenTextMeshPro(CurrentCoin, CurrentCoin + coin, duration, CoinToString)
                .EndEvent(() => { payoutEnd = true; })
        );
        CurrentCoin += coin;
    }

    public override void Stop()
    {
        CoinPro.gameObject.FlushTween();
    }
}
