/*
 * Drives one grid cell, whose visible symbol is symbols[0], through a spin. Locked reels skip the
 * spin, and so do reels 0, 4 and 8 in free spin mode. The others rise along startCurve, animate
 * until bStopping is set, take their stop symbol and drop back along endCurve. A reel ends the
 * whole spin when every later reel is locked or scatter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DragonBallReels : BaseReel
{
    [SerializeField]
    private GameObject m_ReelAnim;
    [SerializeField]
    private RuntimeAnimatorController[] m_AnimController;


    public override void ShowSpeedReelBG()
    {
    }


    public override void HideSpeedReelBG()
    {
    }

    public void ReelInitDisplaySymbolsDragonBall(int[] values)
    {
        // Fills the symbols by cycling through values, so values must not be empty; with 3 symbols
        // and values {11}, all three show 11.
        int j = 0;
        for (int i = 0; i < symbols.Length; i++)
        {
            if (j >= values.Length)
            {
                j = 0;
            }

            symbols[i].ChangeSymbolIndex(values[j], false);
            j++;
        }

        // reelIndex % 4 picks the controller, so four controllers cover nine reels; reel 5 uses
        // controller 1.
        SetReelAnim(m_AnimController[reelIndex % 4]);
    }

    void SetReelAnim(RuntimeAnimatorController anim)
    {
        // Moving the animation object off this reel's transform keeps it in place while the reel's
        // localPosition changes during the spin.
        m_ReelAnim.transform.SetParent(transform.parent);
        m_ReelAnim.GetComponent<Animator>().runtimeAnimatorController = anim;
    }



    IEnumerator StartSpin()
    {

        yield return new WaitForSeconds(0.25f);
    }


    IEnumerator EndSpin()
    {

        yield return new WaitForSeconds(0.25f);
    }

    public override IEnumerator ReelSpin()
    {
        if(((DragonBallSymbols)symbols[0]).isLocked)
        {
            yield break;
        }

        // These are the three reels that ScatterLock locks, so they keep their symbols through
        // free spins.
        if (BaseSlotManager.Instance.IsFreeSpinMode == true)
        {
            if (reelIndex == 0 || reelIndex == 4 || reelIndex == 8)
                yield break;
        }

        yield return RountineStart();

        // start 움직임.
        float time = 0;
        // Rises 0.28 units over the time of the start curve's last key; LerpUnclamped lets curve
        // values outside 0..1 overshoot.
        Vector3 TargetPos = originalPos + Vector3.up * 0.28f;
        float endTime = startCurve.keys[startCurve.length - 1].time;
        while (time < endTime)
        {
            time += Time.deltaTime;
            transform.localPosition = Vector3.LerpUnclamped(originalPos, TargetPos, startCurve.Evaluate(time / endTime));
            yield return null;
        }
        transform.localPosition = TargetPos;

        m_ReelingMode = 0;
        yield return RountineSpin();

        m_ReelAnim.SetActive(true);
        ((DragonBallSymbols)symbols[0]).DeactiveAll();


        currentReelStripIndex = 0;
        
        while (!bStopping)
        {
            yield return null;
        }

        yield return RountineStopping();

        m_ReelingMode = 1;

        time = 0;

        StartCoroutine(sounddelay());
        // On a one-symbol reel, StopReelIndex + symbols.Length - 1 is StopReelIndex itself; e.g. 7
        // + 1 - 1 = 7.
        currentReelStripIndex = StopReelIndex;
        m_ReelAnim.SetActive(false);
        symbols[0].ChangeSymbolIndex(getReelStrip(currentReelStripIndex + symbols.Length - 1), true);

        // Runs after the stop symbol is set, so the red jackpot look applies to the landed symbol.
        CheckJackpotRed();

        // Drops from one heightInterval above back to originalPos, and OnReelDown fires as the
        // landing begins.
        TargetPos = originalPos + Vector3.up * heightInterval;
        BaseSlotManager.Instance.OnReelDown(reelIndex);
        while (time < endCurve.keys[endCurve.length - 1].time)
        {
            time += Time.deltaTime;
            transform.localPosition = Vector3.LerpUnclamped(TargetPos, originalPos, endCurve.Evaluate(time / endTime));
            yield return null;
        }
        transform.localPosition = originalPos;

        yield return RountineStop();

        // Counts the later reels, up to GetRowNum() - 1, that are locked or scatter. If all of
        // them are, this reel is the last one that moves, so it waits one reelStopTimeTerm per
        // such reel and ends the spin. E.g. reel 6 of 9, with reels 7 and 8 locked, waits 2 terms;
        // reel 8 checks no reels and calls OnReelStopAll at once.
        int Counter = 0;
        for (int i = Singleton<BaseSlotMachine>.instance.GetRowNum() - 1; i > reelIndex; i--)
        {
            
            DragonBallSymbols x = (DragonBallSymbols)Singleton<BaseSlotMachine>.instance.reels[i].symbols[0];
            if (x.isLocked || x.isScatter)
                Counter++;
        }
        
        if (Counter == (Singleton<BaseSlotMachine>.instance.GetRowNum() - 1) - reelIndex)
        {
            yield return new WaitForSeconds(Singleton<BaseSlotMachine>.instance.reelStopTimeTerm * Counter);
            BaseSlotManager.Instance.OnReelStopAll();
        }
    }

    private void CheckJackpotRed()
    {
        // An overlay value of -2 at this reel's index turns its symbol red.
        if (((DragonBallRespinManager)DragonBallRespinManager.instance).Overlay[reelIndex] == -2)
        {
            ((DragonBallSymbols)symbols[0]).ChangeJackpotRed();
        }
    }

    public override void PlaySymbols(int[] targets)
    {
        // Only the first target counts, since the reel has one visible symbol.
        if (targets[0] > 0)
        {
            symbols[0].ChangeSymbolAction(BaseSymbol.Symbol_Action.Prize);
        }
    }

    public override void StopSymbols()
    {
        symbols[0].ChangeSymbolAction(BaseSymbol.Symbol_Action.Idle);
    }

    public override void PlayJackpotSymbols()
    {
        if (isJackpotSymbol(symbols[0]))
        {
            symbols[0].ChangeSymbolAction(BaseSymbol.Symbol_Action.Prize);
        }
    }

    public override bool isJackpotSymbol(BaseSymbol symbol)
    {
        // Negative indices, 200 and 256 count as jackpot symbols; isNotableSymbol accepts
        // negatives and 200 but not 256.
        if (symbol.GetCurrentIndex() < 0)
            return true;

        if (symbol.GetCurrentIndex() == 200 || symbol.GetCurrentIndex() == 256)
            return true;

        return false;
    }

    public override bool isNotableSymbol(BaseSymbol symbol)
    {
        if (symbol.GetCurrentIndex() == 200 || symbol.GetCurrentIndex() < 0)
            return true;

        return false;
    }

    public override void PlayNotableSymbol()
    {
        if (isNotableSymbol(symbols[0]))
        {
            symbols[0].ChangeSymbolAction(BaseSymbol.Symbol_Action.Notable);
        }
    }

    public override void PlayScatterSymbols()
    {
        if (isScatterSymbol(symbols[0]))
        {
            symbols[0].ChangeSymbolAction(BaseSymbol.Symbol_Action.Prize);
        }
    }


    public override void reelStopSoundSet()
    {
        // Reads the strip value at this reel's stop index from SpinResult. The checks run in
        // order, so 200 gets the scatter sound and not the wild sound used for other values of 100
        // and above.
        int stopReelIndex = BaseSlotManager.Instance.SpinResult.ReelStop[reelIndex];

        reelStopSound = null;

        int temp = reelStips[stopReelIndex];
        
        if(temp < 0)
        {
            JackpotSoundCheck(temp);
        }
        else if(temp == 200)
        {
            ScatterSoundCheck(BaseSlotMachine.instance.scattercount);
        }
        else if(temp >= 100)
        {    
            WildSoundCheck(temp);
        }

        // Any other value, or a check that set nothing, falls back to the default reel stop sound.
        if (string.IsNullOrEmpty(reelStopSound))
            reelStopSound = BaseSlotManager.Instance.SOUND_REELSTOP_STOP;

        // 사운드 설정
        if (BaseSlotManager.Instance.IsScatterSound == false && reelIndex == Singleton<BaseSlotMachine>.instance.reels.Length - 1)
            reelStopSound = null;

        ReelStopSoundCheck();

        Singleton<BaseSlotMachine>.instance.reels[reelIndex].reelStopSound = reelStopSound;
    }


    public override void ScatterSoundCheck(int scattercount)
    {
        // The scatter sound is set only if no sound was chosen yet, before the base check runs.
        if (string.IsNullOrEmpty(reelStopSound))
            reelStopSound = BaseSlotManager.Instance.SOUND_REELSTOP_SCATTER;

        base.ScatterSoundCheck(scattercount);
    }

    public override void JackpotSoundCheck(int symbolIndex)
    {
        // The int suffix is 4 + symbolIndex, so a symbolIndex of -1 appends 3.
        reelStopSound = BaseSlotManager.Instance.SOUND_REELSTOP_JACKPOT + (4 + symbolIndex);
    }
}
