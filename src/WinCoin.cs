using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The win display of the slot: counts up to each added amount and plays the payout sounds the
/// slot manager names.
/// </summary>
public class WinCoin : Singleton<WinCoin>
{
    public Text CoinText;

    protected long CurrentCoin;

    /// <summary>
    /// coinLoopPlay loops SOUND_PAYOUT while counting; coinEndOnePlay plays SOUND_PAYOUT_END once
    /// when the count ends, which sets payoutEnd.
    /// </summary>
    protected bool coinLoopPlay;
    protected bool coinEndOnePlay;
    protected bool payoutEnd = true;

    public virtual void Clear()
    {
        CoinText.gameObject.KillTween();
        CurrentCoin = 0;
        CoinText.text = string.Empty;
        // The count is dropped without its end event, so its payout sound is ended here.
        payoutEnd = true;
    }

    /// <summary>
    /// Counts from the amount shown to that amount plus coin over duration seconds. A big win
    /// always loops and ends with the payout sounds; bSoundPlay loops it whatever the manager says.
    /// </summary>
    public virtual void AddCoin(long coin, float duration = 0f, bool bSoundPlay = false)
    {
        coinLoopPlay = BaseSlotManager.instance.IsCoinLoopPlay;
        coinEndOnePlay = BaseSlotManager.instance.IsCoinEndOnePlay;
        payoutEnd = false;
        if (BasePrizeManager.instance.IsBigWin())
        {
            coinLoopPlay = true;
            coinEndOnePlay = true;
        }
        StartCoroutine(payoutsound(coin, duration, bSoundPlay));
        CoinText.gameObject.AddTween(new TweenText(CurrentCoin, CurrentCoin + coin, duration, CoinToString).EndEvent(() =>
        {
            payoutEnd = true;
        }));
        CurrentCoin += coin;
    }

    /// <summary>
    /// Ends the count at once on its total.
    /// </summary>
    public virtual void Stop()
    {
        CoinText.gameObject.FlushTween();
    }

    public long GetCoin()
    {
        return CurrentCoin;
    }

    /// <summary>
    /// Bankrupt spins add up in one total across spins (the slot manager does not clear between
    /// them); the total is cleared when the mode ends.
    /// </summary>
    public void SetBankruptMode(bool bankrupt)
    {
        if (!bankrupt)
        {
            Clear();
        }
    }

    protected string CoinToString(long coin)
    {
        // Whole coins with group separators: 1234567 gives "1,234,567".
        return coin.ToString("#,0");
    }

    protected IEnumerator payoutsound(long coin, float duration, bool bSoundPlay)
    {
        if (coin <= 0)
        {
            yield break;
        }

        BaseSlotManager manager = BaseSlotManager.instance;
        bool loop = coinLoopPlay || bSoundPlay;
        bool looping = false;
        if (loop)
        {
            // The loop starts after loopSoundDelay, and not at all for a count already over.
            yield return new WaitForSeconds(manager.loopSoundDelay);
            if (!payoutEnd)
            {
                GameManager.SoundPlay(manager.SOUND_PAYOUT, true);
                looping = true;
            }
        }

        while (!payoutEnd)
        {
            yield return null;
        }

        if (looping)
        {
            Sound.Stop(manager.SOUND_PAYOUT);
        }
        if (coinEndOnePlay)
        {
            GameManager.SoundPlay(manager.SOUND_PAYOUT_END);
        }
    }
}
