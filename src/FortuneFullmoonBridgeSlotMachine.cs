/*
 * Sets up and sequences this game's reels on top of BaseSlotMachine. Initialisation shows a fixed
 * table of starting symbol indexes, spreads the reels and their symbols apart in depth, and passes
 * the two multiplier lists from the server data to the roulette manager. When the stack reel
 * manager reports a wild, the stop coroutine plays the stack reel effect first. It then stops the
 * reels one by one with gaps between them, while the start coroutine clears each reel's
 * CanShowStackReel flag. Other methods change the actions of the inner rows of reel 2, or set row
 * 1 of every reel to index 300 plus the reel number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;
using DG.Tweening;

public class FortuneFullmoonBridgeSlotMachine : BaseSlotMachine {
    /// <summary>
    /// Has one row per reel and is read by reel index, so it needs at least as many rows as there
    /// are reels.
    /// </summary>
    public int[][] initSymbolIndexesFFBs = new int[][] {
        new int[] { 100, 11, 200, 14 },
        new int[] { 100, 1, 4, 5 },
        new int[] { 100, 100, 201, 100 },
        new int[] { 100, 2, 3, 6 },
        new int[] { 100, 12, 200, 13 }
    };

    [SerializeField] private float m_WidthDepth = 0.8f;
    [SerializeField] private float m_HeighDepth = 0.2f;

    public float addWildEffectTimer = 2f;

    /// <summary>
    /// The values argument is not used; the fixed table above is shown instead.
    /// </summary>
    public override void ReelInitDisplaySymbols(int[][] values) {
        for (int i = 0; i < reels.Length; ++i) {
            reels[i].ReelInitDisplaySymbols(initSymbolIndexesFFBs[i]);
        }
    }

    public override void InitSlotMachine()  {
		base.InitSlotMachine();

        // Offsets are centred on zero. With m_WidthDepth 0.8 the reels move 1.6, 0.8, 0, -0.8 and
        // -1.6 along local z, and within each reel the symbols start at 0.4 and drop by 0.2 each.
        float tWidth = 2f * m_WidthDepth;
        for (int i = 0; i < reels.Length; ++i) {
            reels[i].transform.Translate(new Vector3(0, 0, tWidth));
            tWidth -= m_WidthDepth;

            float tHeight = 2f * m_HeighDepth;
            for (int j = 0; j < reels[i].symbols.Length; ++j) { 
                reels[i].symbols[j].transform.Translate(new Vector3(0, 0, tHeight));
                tHeight -= m_HeighDepth;
            }

            reels[i].SetSpeedReelFree();
        }
    }

    protected override IEnumerator ReelEnd() {
        if (Singleton<FortuneFullmoonBridgeStackReelManager>.a.ExistWild()) {
            Singleton<FortuneFullmoonBridgeStackReelManager>.a.ShowStackReel();
            // The wait is split in half so that the reels' CanShowStackReel flags switch on midway
            // through the effect.
            yield return new WaitForSeconds(addWildEffectTimer / 2f);
            for (int i = 0; i < reels.Length; ++i) {
                ((FortuneFullmoonBridgeReels)reels[i]).CanShowStackReel = true;
            }
            yield return new WaitForSeconds(addWildEffectTimer / 2f);
        }

        for (int i = 0; i < reels.Length; i++)
        {
            // Only the last reel takes this path, and only when its SpeedReel entry is nonzero. It
            // waits the normal gap, shows the speed background, then waits addStopTime more. Every
            // other reel after the first waits reelStopTimeTerm, with the wait tied to bSpinSkip
            // staying false.
            if (i == reels.Length - 1 && BaseSlotManager.a.SpinResult.SpeedReel[i] != 0)
            {
                yield return new WaitForSeconds(reelStopTimeTerm);
                reels[i].ShowSpeedReelBG();
                yield return new WaitForSeconds(addStopTime);
            }
            else if (i != 0)
            {
                yield return new WaitForSecondsOrWhile(reelStopTimeTerm, () => bSpinSkip == false);
            }

            // ReelStop is polled every frame until it reports true, so the reels finish strictly
            // in order.
            while (!reels[i].ReelStop(targetIndexs[i]))
            {
                yield return null;
            }
        }
    }

    protected override void AdditionalSetting(global::Newtonsoft.Json.Linq.JToken jData) {
        Singleton<FortuneFullmoonBridgeRouletteManager>.a.SetRouletteInit(jData["fullmoon_bonus_multipliers"].ToObject<int[]>(), jData["bonus_multipliers"].ToObject<int[]>());
    }

    public void HotModeSymbolAction()
    {
        // Starts at 1 and ends before the last row, so only the inner rows of reel 2 are touched.
        for (int i = 1; i < reels[2].symbols.Length - 1; ++i) {
            if (isHotModeSymbol(reels[2].symbols[i]))
            {
                reels[2].symbols[i].ChangeSymbolAction(BaseSymbol.Symbol_Action.Notable);
            }
        }
    }

    public void PlayHotModeSymbol() {
        Singleton<BasePrizeManager>.a.WallSwitch(true);
        for (int i = 1; i < reels[2].symbols.Length - 1; ++i) {
            if (isHotModeSymbol(reels[2].symbols[i])) {
                reels[2].symbols[i].ChangeSymbolAction(BaseSymbol.Symbol_Action.Prize);
            }
        }
    }

    public bool isHotModeSymbol(BaseSymbol symbol) {
        // Only index 201 counts.
        if (symbol.GetCurrentIndex() == 201) {
            return true;
        }

        return false;
    }

    protected override IEnumerator ReelStart() {
        for (int i = 0; i < reels.Length; ++i) {
            ((FortuneFullmoonBridgeReels)reels[i]).CanShowStackReel = false;
            reels[i].ReelStart();
            // During a skip the reels start back to back, with no addStartTime gap between them.
            if (!bSpinSkip)
            {
                if (addStartTime > 0f) yield return new WaitForSeconds(addStartTime);
            }
        }
    }

    public override void PlayScatterSymbols() {
        StartCoroutine(HitScatterSound());
        for (int i = 0; i < reels.Length; ++i) {
            reels[i].PlayScatterSymbols();
        }
    }

    public void ShowFullmoonSymbols() {
        for (int i = 0; i < reels.Length; ++i) {
            // Reel i gets index 300 + i on row 1, for example reel 3 gets 303.
            reels[i].symbols[1].ChangeSymbolIndex(300 + i);
            reels[i].symbols[1].ChangeSymbolAction(BaseSymbol.Symbol_Action.Prize);
        }
    }

    private IEnumerator HitScatterSound() {
        GameManager.SoundPlay(hitscattersound);
        // The hit sound plays twice, 2.9 seconds apart.
        yield return new WaitForSeconds(2.9f);
        GameManager.SoundPlay(hitscattersound);
    }
}
