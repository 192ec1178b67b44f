/*
 * Runs the two-reel bonus selection slot. Awake builds each reel's symbols and configuration. Show
 * starts an intro animation whose end calls AnimEnd, which clears the balls and runs SpinStart:
 * the machine is shown, the main slot switches to its bonus layout and the reels start. After
 * ReelTerm, SpinEnd stops them one by one on targets taken from the free-spin count and the wild
 * multiplier. ReelEndAll then plays the prize and hides the machine, and ShowResult later pops up
 * the free-spin winnings with a music fade.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class GoldenDragonBonusSlot : Singleton<GoldenDragonBonusSlot> {

    public int colsNum;
    public BaseSymbol[] symbolObject;

    /// <summary>
    /// Holds one starting column of five symbols per bonus reel; ReelInitDisplaySymbolsBonus feeds
    /// entry i to reel i.
    /// </summary>
    public int[][] initSymbolIndexesGoldenDragonBonus = new int[2][] {
        new int[5] { 8, 5, 6, 7, 8 },
        new int[5] { 5, 2, 3, 4, 5 },
    };

    /// <summary>
    /// Holds one eight-entry strip per reel, assigned by ChangeReelStrips; each strip repeats the
    /// same four values twice.
    /// </summary>
    public int[][] GoldenDragonBonusReelStrip = new int[2][] {
        new int[8] { 5, 6, 7, 8, 5, 6, 7, 8 },
        new int[8] { 2, 3, 4, 5, 2, 3, 4, 5 },
    };


    public AnimationCurve startCurve;
    public AnimationCurve endCurve;
    public float loopSpeed;

    public GameObject BonusSlotMachine;
    public float reelStopTimeTerm;
    public float ReelTerm;
    [SerializeField] private float HeightTerm;
    public BaseReel[] reels;
    public float PrizeTime;

    public GameObject ShowObj;
    private Animator ShowAnim;
    public GameObject ResultObj;
    private Animator ResultAnim;
    [SerializeField] private TextMeshPro ResultScore;

    protected bool bStopping;
    /// <summary>
    /// Holds the stop index per reel, filled in SpinStart and read by ReelEnd.
    /// </summary>
    private int[] targetIndex = new int[2];

    protected override void Awake() {
        base.Awake();

        for (int i = 0; i < reels.Length; i++) {
            reels[i].symbols = new BaseSymbol[colsNum];

            for (int j = 0; j < colsNum; j++) {
                // Each reel clones its own prefab, so symbolObject needs an entry per reel.
                reels[i].symbols[j] = Instantiate(symbolObject[i]);

                reels[i].symbols[j].transform.parent = reels[i].transform;
                // Rows are centred on the reel. With colsNum 5 and HeightTerm 2, the integer
                // colsNum / 2 is 2 and the rows sit at y 4, 2, 0, -2, -4.
                reels[i].symbols[j].transform.localPosition = new Vector3(0, HeightTerm * (colsNum / 2) - j * HeightTerm, 0);

                reels[i].symbols[j].gameObject.SetActive(true);
            }

            reels[i].reelIndex = i;
            reels[i].originalPos = reels[i].transform.localPosition;
            reels[i].loopSpeed = loopSpeed;
            reels[i].heightInterval = HeightTerm;
            reels[i].startCurve = startCurve;
            reels[i].endCurve = endCurve;
            reels[i].InitReel();
            reels[i].ReelDirection = global::BaseSlotMachine.ReelDirection.Down;
        }

        ChangeReelStrips();
        ReelInitDisplaySymbolsBonus();

        BonusSlotMachine.SetActive(false);

        ShowAnim = ShowObj.GetComponent<Animator>();
        ResultAnim = ResultObj.GetComponent<Animator>();
    }

    public void ReelInitDisplaySymbolsBonus() {
        for (int i = 0; i < reels.Length; i++) {
            ((GoldenDragonBonusReel)reels[i]).ReelInitDisplaySymbolsBonus(initSymbolIndexesGoldenDragonBonus[i]);
        }
    }

    public void Show() {
        ShowObj.SetActive(true);
        StartCoroutine(SoundReelStart());
        ShowAnim.SetTrigger("Start");
    }

    IEnumerator SoundReelStart() {
        yield return new WaitForSeconds(1.2f);
    }

    public void AnimEnd() {
        Singleton<GoldenDragonBalls>.inst.ClearAll();
        StartCoroutine(SpinStart());
    }

    IEnumerator SpinStart() {
        bStopping = false;

        BonusSlotMachine.SetActive(true);
        // Every symbol shows its unuse look while the machine appears, then goes back to idle just
        // before the reels start.
        UnsuseSymbols();

        yield return new WaitForSeconds(1.8f);

        ((GoldenDragonSlotMachine)Singleton<global::BaseSlotMachine>.inst).ReelInitDisplaySymbolsBonus(true);
        StopSymbols();

        for (int i = 0; i < reels.Length; i++) {
            reels[i].ReelStart();
        }

        // Reel 0 stops at the awarded free spins minus 3, so 8 free spins give 5. Reel 1 stops at
        // the wild multiplier value.
        targetIndex[0] = BaseSlotManager.inst.SpinResult.FreeSpin - 5 + 2;
        targetIndex[1] = Singleton<GoldenDragonFreespinManager>.inst.WildMultiplier;
        yield return new WaitForSeconds(ReelTerm);

        SpinEnd();
    }

    public void SpinEnd() {
        // Calls after the first are ignored until SpinStart resets the flag.
        if (bStopping == true)
            return;

        bStopping = true;
        StartCoroutine(ReelEnd());
    }

    protected virtual IEnumerator ReelEnd() {

        for (int i = 0; i < reels.Length; i++) {

            // The first reel stops at once, and each later reel stops reelStopTimeTerm after the
            // previous one.
            if (i != 0) {
                yield return new WaitForSeconds(reelStopTimeTerm);
            }

            reels[i].ReelStop(targetIndex[i]);
        }
    }

    public void ReelEndAll() {
        StartCoroutine(StopPrize());
    }

    IEnumerator StopPrize() {
        yield return new WaitForSeconds(1.0f);

        // Symbols return to idle before the prize look is applied to index 2 of each reel, the
        // centre of the five rows built in Awake.
        StopSymbols();
        PrizeSymbols();
        yield return new WaitForSeconds(PrizeTime);

        ShowAnim.SetTrigger("End");
        ((GoldenDragonSlotManager)BaseSlotManager.inst).Selected = true;
        yield return new WaitForSeconds(0.5f);

        GameManager.SoundBg(Singleton<global::BaseSlotMachine>.inst.SOUND_BONUSREEL_BG, true);

        yield return new WaitForSeconds(0.5f);
        StopSymbols();
        BonusSlotMachine.SetActive(false);
        yield return new WaitForSeconds(2.0f);
    }

    public void ChangeReelStrips() {
        for (int i = 0; i < reels.Length; i++) {
            reels[i].reelStips = GoldenDragonBonusReelStrip[i];
        }
    }

    public void PrizeSymbols() {
        for (int i = 0; i < reels.Length; i++) {
            reels[i].symbols[2].ChangeSymbolAction(BaseSymbol.Symbol_Action.Prize);
        }
    }

    public void NotableSymbols(int index) {
        reels[index].symbols[2].ChangeSymbolAction(BaseSymbol.Symbol_Action.Notable);
    }

    public void StopSymbols() {
        for (int i = 0; i < reels.Length; i++) {
            for (int j = 0; j < reels[i].symbols.Length; j++) {
                reels[i].symbols[j].ChangeSymbolAction(BaseSymbol.Symbol_Action.Idle);
            }
        }
    }

    public void UnsuseSymbols() {
        for (int i = 0; i < reels.Length; i++) {
            for (int j = 0; j < reels[i].symbols.Length; j++) {
                reels[i].symbols[j].ChangeSymbolAction(BaseSymbol.Symbol_Action.Unuse);
            }
        }
    }

    #region ShowResult
    public void ShowResult() {
        StartCoroutine(StartShowResult());
    }

    IEnumerator StartShowResult() {
        ResultScore.text = null;
        yield return new WaitForSeconds(1.0f);
        StartCoroutine(FadeBGM());
        GameManager.SoundPlay(((GoldenDragonSlotManager)BaseSlotManager.inst).SOUND_BONUS_OUT_POPUP, false);
        ResultObj.SetActive(true);
        yield return new WaitForSeconds(0.67f);

        ResultScore.gameObject.SetActive(true);
        // Winnings are shown with thousands separators, so 1234567 appears as 1,234,567.
        ResultScore.text = string.Format("{0:#,##0}", BaseSlotManager.inst.GetFreeWins());

        ((GoldenDragonSlotMachine)Singleton<global::BaseSlotMachine>.inst).ReelInitDisplaySymbolsBonus(false);
        yield return new WaitForSeconds(6.7f);
        CloseResult();
    }

    public void CloseResult() {
        StartCoroutine(CloseShowResult());
    }

    IEnumerator FadeBGM() {
        float volume = 1.0f;
        float FadeBGMdelaytime = 0.7f;

        while (volume > 0.0f && GameManager.instance.CurrentState == GameManager.GameState.SLOT) {
            // Volume drops linearly from 1 to 0 over about 0.7 seconds. Leaving the SLOT state
            // ends the loop early, and the volume is still forced to 0 afterwards.
            volume -= Time.deltaTime / FadeBGMdelaytime;
            Sound.ChangeVolume(volume);
            yield return null;
        }
        Sound.ChangeVolume(0.0f);
    }

    IEnumerator CloseShowResult() {
        ResultScore.gameObject.SetActive(false);
        ResultAnim.SetTrigger("Close");
        yield return new WaitForSeconds(0.2f);

        GameManager.SoundBg(((GoldenDragonSlotManager)BaseSlotManager.inst).SOUND_REEL_BG, true);
        Sound.ChangeVolume(0.0f);

        yield return new WaitForSeconds(0.67f);

        ResultObj.SetActive(false);
    }
    #endregion
}
