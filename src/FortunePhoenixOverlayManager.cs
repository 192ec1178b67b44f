/*
 * Drives the respin overlay layer: a 3×5 grid of overlay symbols placed over the reels, a result
 * score board, and jackpot popups. Callers first pass in grids from the spin result through the
 * Set methods, then call MoveLockOverlay or LockOverlay to place overlays. The refresh coroutines
 * then walk the grids row by row, pausing for jackpot popups before updating each symbol's ratio.
 * Refresh and payout coroutines report that they are done by setting flags on
 * FortunePhoenixSlotManager (RatioRefreshOver, FirstJackpotEnd, RespinPayOver), not by callback.
 * Score and PreScore carry the running board total between ShowResult calls.
 */
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;

public class FortunePhoenixOverlayManager : Singleton<FortunePhoenixOverlayManager>
{
    /// <summary>
    /// Extra seconds a type 4 jackpot popup stays up after its opening second; every other type
    /// waits JackpotPopupShowTime instead.
    /// </summary>
    public float JackpotPopupShowTimeGrand = 5f;
    public float JackpotPopupShowTime = 4.5f;
    /// <summary>
    /// Duration of the X move that Gathering asks each gathered overlay to make.
    /// </summary>
    public float GatheringTimer = 2f;


    [SerializeField]
    private FortunePhoenixOverlaySymbols symbolPrefab;

    /// <summary>
    /// Indexed [row, reel]. Entries stay null until GenOverlay first creates them, and Clear only
    /// deactivates them, so later calls reuse the same instances.
    /// </summary>
    public FortunePhoenixOverlaySymbols[,] Symbols = new FortunePhoenixOverlaySymbols[3, 5];

    /// <summary>
    /// Pause after each cell's ratio update in both DoRefresh coroutines.
    /// </summary>
    public float RefreshTimer = 0.5f;
    public float IndicatorRefreshTimer = 1.2f;
    /// <summary>
    /// Interval between the three full-refresh passes and between their three sounds.
    /// </summary>
    public float FullRefreshTimer = 2f;
    /// <summary>
    /// Pause after each cell's payout in DoShowWin.
    /// </summary>
    public float WinTimer = 1.5f;

    // SCORE
    [SerializeField]
    private TextMeshPro ResultScore, RespinBet;

    [SerializeField]
    private GameObject ResultScoreBoard;

    [SerializeField]
    private Animator ResultScoreBoardAnim;

    public float[] JackpotWaiter;

    [SerializeField]
    private FortunePhoenixJackpotPopupManager PopupManager;

    public enum BoardAnimType
    {
        INTRO,
        HIT,
        OUT
    }
    /// <summary>
    /// Running total shown on the board; ShowResult adds to it, and StartRespinMode and
    /// EndrespinMode reset it.
    /// </summary>
    long Score = 0;
    public int[,] RatioMap, RatioResultMap;
    /// <summary>
    /// These grids are indexed [row, reel] like Symbols, and the code treats a value above zero as
    /// the cell being on.
    /// </summary>
    public int[,] RespinMap;
    public int[,] RespinLinkMap;
    public int[,] RespinNewLinkMap;
    public int[,] RespinJackpotMap;

    public int[] GatherArray;
    public int GatherLine;

    /// <summary>
    /// Sum of the jackpot wins added through AddPreJackpot; cleared at the end of respin mode.
    /// </summary>
    public long PreJackpot = 0;

    public void SetRatioMap(int[,] map)
    {
        RatioMap = map;
    }
    public void SetRatioResultMap(int[,] map)
    {
        RatioResultMap = map;
    }
    public void SetRespinMap(int[,] map) { RespinMap = map; }
    public void SetRespinLinkMap(int[,] map) { RespinLinkMap = map; }
    public void SetRespinNewLinkMap(int[,] map) { RespinNewLinkMap = map; }
    public void SetRespinJackpotMap(int[,] map) { RespinJackpotMap = map; }
    /// <summary>
    /// The reel flags are turned into per-reel gaps at once, so GatherArray holds the five gap
    /// values from SetGap, not the flags passed in.
    /// </summary>
    public void SetGatherArray(int[] array) { GatherArray = SetGap(array); }
    /// <summary>
    /// Takes a 1-based line and stores the 0-based row used to index Symbols and the maps.
    /// </summary>
    public void SetGatherLine(int line) { GatherLine = line - 1; }
    public void AddPreJackpot(int reel, int sym)
    {
        // The spin result is read as [sym, reel], row first, while the parameters arrive in reel,
        // sym order.
        PreJackpot += (BaseSlotManager.instance as FortunePhoenixSlotManager).SpinResult.Respin_JackpotWin[sym, reel];
    }
    public void StartRespinMode()
    {
        // The board object is activated before its INTRO state is played on the Animator.
        ResultScoreBoard.SetActive(true);
        ResultScoreBoardAnim.Play("INTRO");

        Singleton<FortunePhoenixIndicator>.instance.SetInitValue((BaseSlotManager.instance as FortunePhoenixSlotManager).SpinResult.RemainingRespinCount);
        Singleton<FortunePhoenixIndicator>.instance.SetLeftSpin((BaseSlotManager.instance as FortunePhoenixSlotManager).SpinResult.RemainingRespinCount);

        SetRespinBet();

        // Resetting Score and then showing 0 clears the board text and sets PreScore to 0, so the
        // first win tween counts up from zero.
        Score = 0;
        ShowResult(0);
    }
    public void EndRespinMode()
    {
        ResultScoreBoardAnim.Play("OUT");
        Singleton<FortunePhoenixIndicator>.instance.Close(0.5f);

        // Deactivation and reset wait 0.5 s in EndrespinMode, the same time given to the
        // indicator's close, so the OUT animation plays while the board is still active.
        StartCoroutine(EndrespinMode());
    }
    IEnumerator EndrespinMode()
    {
        yield return new WaitForSeconds(0.5f);

        ResultScoreBoard.SetActive(false);
        PreJackpot = 0;
        Score = 0;
        ShowResult(0);
    }
    /// <summary>
    /// Joins the array's values into one string key and looks up a fixed five-reel gap for it. For
    /// example, {1,0,0,1,1} gives "10011" and returns {0,0,2,0,0}. Any key not listed, including
    /// one lengthened by a value above 9, returns five zeros.
    /// </summary>
    public int[] SetGap(int[] array)
    {
        string str = string.Empty;
        for (int i = 0; i < array.Length; i++) { str += array[i].ToString(); }

        int[] reelGap = new int[5];
        switch (str)
        {
            case "10011":
                reelGap = new int[] { 0, 0, 2, 0, 0 };
                break;
            case "11001":
                reelGap = new int[] { 0, 0, -2, 0, 0 };
                break;

            case "01011":
                reelGap = new int[] { 0, 0, 1, 0, 0 };
                break;
            case "10101":
                reelGap = new int[] { 0, 1, 0, -1, 0 };
                break;

            case "11010":
                reelGap = new int[] { 0, 0, -1, 0, 0 };
                break;
            case "01101":
                reelGap = new int[] { 0, 0, 0, -1, 0 };
                break;
            case "10110":
                reelGap = new int[] { 0, 1, 0, 0, 0 };
                break;
            case "10111":
                reelGap = new int[] { 0, 1, 0, 0, 0 };
                break;
            case "11011":
                reelGap = new int[] { 0, 0, -1, -1, 0 };
                break;
            case "11101":
                reelGap = new int[] { 0, 0, 0, -1, 0 };
                break;
        }

        return reelGap;
    }
    public void MoveLockOverlay()
    {
        // Walks the gather row reel by reel; GatherArray comes from SetGap, so the loop covers
        // five reels. SetGatherArray, SetGatherLine, SetRespinMap, SetRespinJackpotMap and
        // SetRatioMap must all be called first.
        for (int i = 0; i < GatherArray.Length; i++)
        {
            if (RespinMap[GatherLine, i] > 0)
            {
                if (Symbols[GatherLine, i] == null) GenOverlay(i, GatherLine);

                Symbols[GatherLine, i].gameObject.SetActive(true);
                // InitOverLay stores the current spot as the home position and then shifts the
                // overlay by its gap, so Gathering can later slide it back.
                Symbols[GatherLine, i].InitOverLay(i, GatherLine, RespinJackpotMap[GatherLine, i], GatherArray[i]);
                Symbols[GatherLine, i].SetRatio(RatioMap[GatherLine, i]);
            }
        }
    }
    public void Gathering()
    {
        for (int i = 0; i < GatherArray.Length; i++)
        {
            if (RespinMap[GatherLine, i] > 0)
            {
                // Only overlays that already exist are gathered; a cell without one is skipped,
                // not created here.
                if (Symbols[GatherLine, i] != null) Symbols[GatherLine, i].Gather(GatheringTimer);
            }
        }
    }
    public void LockOverlay(int reel, int sym)
    {
        // A new overlay is initialised here. An existing one is initialised again only if it was
        // hidden, so an overlay already showing keeps its state and position.
        if (Symbols[sym, reel] == null)
        {
            GenOverlay(reel, sym);
            Symbols[sym, reel].InitOverLayLock(reel, sym, RespinJackpotMap[sym, reel]);
        }

        if (!Symbols[sym, reel].gameObject.activeSelf)
        {
            Symbols[sym, reel].gameObject.SetActive(true);
            Symbols[sym, reel].InitOverLayLock(reel, sym, RespinJackpotMap[sym, reel]);
        }
    }
    void GenOverlay(int reel, int sym)
    {
        // Placed at the reel symbol position for row sym + 1, moved 30 units along negative z, and
        // parented under this manager.
        Symbols[sym, reel] = Instantiate(symbolPrefab, Singleton<BaseSlotMachine>.instance.GetSymbolPosition(reel, sym + 1) + Vector3.forward * -30f, Quaternion.Euler(0f, 0f, 0f), transform);
    }
    public void ShowRefresh(int[,] map)
    {
        StartCoroutine(DoRefresh(map));
    }

    /// <summary>
    /// Visits each linked cell in row-then-reel order. If the cell is newly linked and holds a
    /// jackpot, the whole popup sequence runs first. Then the ratio is set from map, with the Ratio
    /// animation for a new link or Refresh otherwise. Every linked cell needs an overlay in
    /// Symbols.
    /// </summary>
    IEnumerator DoRefresh(int[,] map)
    {
        for (int i = 0; i < RespinLinkMap.GetLength(0); i++)
        {
            for (int j = 0; j < RespinLinkMap.GetLength(1); j++)
            {
                if (RespinLinkMap[i, j] > 0)
                {
                    if (RespinNewLinkMap[i, j] > 0 && RespinJackpotMap[i, j] > 0)
                    {
                        Symbols[i, j].WhatJackpotSymbol(RespinJackpotMap[i, j]);

                        yield return new WaitForSeconds(1f);

                        PopupManager.gameObject.SetActive(true);
                        PopupManager.Show(RespinJackpotMap[i, j], (BaseSlotManager.instance as FortunePhoenixSlotManager).SpinResult.Respin_JackpotWin[i, j]);

                        yield return new WaitForSeconds(1f);

                        if (RespinJackpotMap[i, j] == 4)
                        {
                            yield return new WaitForSeconds(JackpotPopupShowTimeGrand);
                        }
                        else
                        {
                            yield return new WaitForSeconds(JackpotPopupShowTime);
                        }

                        // bSkipEvent is cleared just before the win display, so a skip from an
                        // earlier step does not cut this one short.
                        BaseSlotManager.instance.bSkipEvent = false;
                        var bigwintime = GameManager.instance.GetBigWinTime((BaseSlotManager.instance as FortunePhoenixSlotManager).SpinResult.Respin_JackpotWin[i, j]);

                        // The stop button is enabled half a second into the win display, which
                        // lets the player skip it through bSkipEvent.
                        gameObject.AddTween(new TweenDelay(0.5f).EndEvent(() =>
                        {
                            SpinButton.instance.SetState(SpinButtonState.STOP_ENABLED);
                        }));

                        // Adds the jackpot win to the board, counting up over the big-win time.
                        ShowResult((BaseSlotManager.instance as FortunePhoenixSlotManager).SpinResult.Respin_JackpotWin[i, j], bigwintime);
                        PopupManager.Flush(bigwintime);

                        // Returns after bigwintime seconds, or as soon as bSkipEvent turns true.
                        yield return WaitOrSkip(bigwintime);

                        // The board tween and the popup are both forced to their end values,
                        // whether the wait ran out or was skipped.
                        Skip();
                        PopupManager.Skip();
                        PopupManager.Close(RespinJackpotMap[i, j]);

                        SpinButton.instance.SetState(SpinButtonState.STOP_DISABLED);
                        // A skipped display waits WinManager.lastDelaytime longer before the popup
                        // is hidden.
                        yield return new WaitForSeconds((!BaseSlotManager.instance.bSkipEvent) ? 1f : WinManager.instance.lastDelaytime + 1f);

                        PopupManager.gameObject.SetActive(false);
                    }

                    Symbols[i, j].SetRatio(map[i, j], RespinNewLinkMap[i, j] > 0);
                    yield return new WaitForSeconds(RefreshTimer);
                }
            }
        }

        Singleton<FortunePhoenixIndicator>.instance.SetLeftSpin((BaseSlotManager.instance as FortunePhoenixSlotManager).SpinResult.RemainingRespinCount);
        yield return new WaitForSeconds(IndicatorRefreshTimer);

        (BaseSlotManager.instance as FortunePhoenixSlotManager).RatioRefreshOver = true;
    }
    public void FirstJackpotRefresh()
    {
        StartCoroutine(DoRefresh());
    }

    /// <summary>
    /// Runs the same jackpot sequence as DoRefresh for every cell of RespinJackpotMap above zero,
    /// linked or not. Each jackpot cell's ratio is then set from RatioMap, and FirstJackpotEnd
    /// marks the end.
    /// </summary>
    IEnumerator DoRefresh()
    {
        for (int i = 0; i < RespinJackpotMap.GetLength(0); i++)
        {
            for (int j = 0; j < RespinJackpotMap.GetLength(1); j++)
            {
                if (RespinJackpotMap[i, j] > 0)
                {
                    Symbols[i, j].WhatJackpotSymbol(RespinJackpotMap[i, j]);

                    yield return new WaitForSeconds(1f);

                    PopupManager.gameObject.SetActive(true);
                    PopupManager.Show(RespinJackpotMap[i, j], (BaseSlotManager.instance as FortunePhoenixSlotManager).SpinResult.Respin_JackpotWin[i, j]);

                    yield return new WaitForSeconds(1f);

                    if (RespinJackpotMap[i, j] == 4)
                    {
                        yield return new WaitForSeconds(JackpotPopupShowTimeGrand);
                    }
                    else
                    {
                        yield return new WaitForSeconds(JackpotPopupShowTime);
                    }

                    BaseSlotManager.instance.bSkipEvent = false;
                    var bigwintime = GameManager.instance.GetBigWinTime((BaseSlotManager.instance as FortunePhoenixSlotManager).SpinResult.Respin_JackpotWin[i, j]);

                    gameObject.AddTween(new TweenDelay(0.5f).EndEvent(() =>
                    {
                        SpinButton.instance.SetState(SpinButtonState.STOP_ENABLED);
                    }));

                    ShowResult((BaseSlotManager.instance as FortunePhoenixSlotManager).SpinResult.Respin_JackpotWin[i, j], bigwintime);
                    PopupManager.Flush(bigwintime);

                    yield return WaitOrSkip(bigwintime);

                    Skip();
                    PopupManager.Skip();
                    PopupManager.Close(RespinJackpotMap[i, j]);

                    SpinButton.instance.SetState(SpinButtonState.STOP_DISABLED);


                    yield return new WaitForSeconds((!BaseSlotManager.instance.bSkipEvent) ? 1f : WinManager.instance.lastDelaytime + 1f);

                    PopupManager.gameObject.SetActive(false);

                    Symbols[i, j].SetRatio(RatioMap[i, j], RespinNewLinkMap[i, j] > 0);
                    yield return new WaitForSeconds(RefreshTimer);
                }
            }
        }

        (BaseSlotManager.instance as FortunePhoenixSlotManager).FirstJackpotEnd = true;
    }
    /// <summary>
    /// DoRefreshSound is reset before both coroutines start, so the sound loop waits until
    /// DoFullRefresh has finished its jackpot popups.
    /// </summary>
    public void ShowFullRefresh(int[,] map, int[,] result)
    {
        DoRefreshSound = false;
        StartCoroutine(DoFullRefresh(map, result));
        StartCoroutine(DoFullRefreshSound());
    }

    /// <summary>
    /// Runs in two phases. First, each cell that is linked, newly linked and a jackpot gets the
    /// popup sequence. Then three passes over all linked cells step the shown ratio from result
    /// toward map, each followed by FullRefreshTimer.
    /// </summary>
    IEnumerator DoFullRefresh(int[,] map, int[,] result)
    {
        for (int i = 0; i < RespinLinkMap.GetLength(0); i++)
        {
            for (int j = 0; j < RespinLinkMap.GetLength(1); j++)
            {
                if (RespinLinkMap[i, j] > 0 && RespinNewLinkMap[i, j] > 0 && RespinJackpotMap[i, j] > 0)
                {
                    Symbols[i, j].WhatJackpotSymbol(RespinJackpotMap[i, j]);

                    yield return new WaitForSeconds(1f);

                    PopupManager.gameObject.SetActive(true);
                    PopupManager.Show(RespinJackpotMap[i, j], (BaseSlotManager.instance as FortunePhoenixSlotManager).SpinResult.Respin_JackpotWin[i, j]);

                    yield return new WaitForSeconds(1f);

                    if (RespinJackpotMap[i, j] == 4)
                    {
                        yield return new WaitForSeconds(JackpotPopupShowTimeGrand);
                    }
                    else
                    {
                        yield return new WaitForSeconds(JackpotPopupShowTime);
                    }

                    BaseSlotManager.instance.bSkipEvent = false;
                    var bigwintime = GameManager.instance.GetBigWinTime((BaseSlotManager.instance as FortunePhoenixSlotManager).SpinResult.Respin_JackpotWin[i, j]);

                    gameObject.AddTween(new TweenDelay(0.5f).EndEvent(() =>
                    {
                        SpinButton.instance.SetState(SpinButtonState.STOP_ENABLED);
                    }));

                    ShowResult((BaseSlotManager.instance as FortunePhoenixSlotManager).SpinResult.Respin_JackpotWin[i, j], bigwintime);
                    PopupManager.Flush(bigwintime);

                    yield return WaitOrSkip(bigwintime);

                    Skip();
                    PopupManager.Skip();
                    PopupManager.Close(RespinJackpotMap[i, j]);

                    SpinButton.instance.SetState(SpinButtonState.STOP_DISABLED);
                    yield return new WaitForSeconds((!BaseSlotManager.instance.bSkipEvent) ? 1f : WinManager.instance.lastDelaytime + 1f);

                    PopupManager.gameObject.SetActive(false);
                }
            }
        }

        // Releases DoFullRefreshSound, whose three sounds at FullRefreshTimer intervals then line
        // up with the three passes below.
        DoRefreshSound = true;

        for (int w = 0; w < 3; w++)
        {
            for (int i = 0; i < RespinLinkMap.GetLength(0); i++)
            {
                for (int j = 0; j < RespinLinkMap.GetLength(1); j++)
                {
                    if (RespinLinkMap[i, j] > 0)
                    {
                        // Steps from result toward map halfway each pass: result 4, map 10 shows
                        // 4, 7, 10. An odd difference rounds the middle step down: result 4, map 9
                        // shows 4, 6, 9.
                        Symbols[i, j].SetFullRatio(result[i, j] + ((map[i, j] - result[i, j]) * w) / 2);
                    }
                }
            }
            yield return new WaitForSeconds(FullRefreshTimer);
        }
        (BaseSlotManager.instance as FortunePhoenixSlotManager).RatioRefreshOver = true;
    }
    bool DoRefreshSound = false;
    /// <summary>
    /// Polls once per frame until the flag is set, then plays the line-fill sound once per pass.
    /// </summary>
    IEnumerator DoFullRefreshSound()
    {
        while (!DoRefreshSound) yield return null;
        for (int w = 0; w < 3; w++)
        {
            GameManager.SoundPlay((BaseSlotManager.instance as FortunePhoenixSlotManager).SOUND_LINEFILL);
            yield return new WaitForSeconds(FullRefreshTimer);
        }
    }
    /// <summary>
    /// Counts down by frame time; for example, 3 s at 60 frames per second lasts about 180 frames
    /// unless bSkipEvent turns true first.
    /// </summary>
    IEnumerator WaitOrSkip(float time)
    {
        float t = time;
        while ((t -= Time.deltaTime) > 0f && !BaseSlotManager.instance.bSkipEvent) { yield return null; }
    }
    /// <summary>
    /// Sum of every cell of RatioMap, the total ratio across the grid.
    /// </summary>
    long RespinWin()
    {
        long total = 0;

        for (int i = 0; i < RatioMap.GetLength(0); i++)
        {
            for (int j = 0; j < RatioMap.GetLength(1); j++)
            {
                total += RatioMap[i, j];
            }
        }

        return total;
    }
    long RespinWinMother = 0;
    long PreScore = 0;
    public void RespinWinResult(long win)
    {
        // Long division of the win not yet shown by the total ratio: win 1000, Score 200 and a
        // ratio total of 40 give 20. RatioMap must sum to a nonzero value.
        RespinWinMother = (win - Score) / RespinWin();

        StartCoroutine(DoShowWin(RespinWinMother));
    }
    /// <summary>
    /// For each linked cell in row-then-reel order, adds the overlay's ratio times the current bet
    /// to the board; ratio 5 with bet 100 adds 500. RespinPayOver marks the end.
    /// </summary>
    IEnumerator DoShowWin(long winmother)
    {
        for (int i = 0; i < RespinLinkMap.GetLength(0); i++)
        {
            for (int j = 0; j < RespinLinkMap.GetLength(1); j++)
            {
                if (RespinLinkMap[i, j] > 0)
                {
                    ShowResult(Symbols[i, j].PayWin() * SlotBet.instance.Bet);
                    yield return new WaitForSeconds(WinTimer);
                }
            }
        }

        (BaseSlotManager.instance as FortunePhoenixSlotManager).RespinPayOver = true;
    }

    public void JackpotScoreAdd(int reel, int sym)
    {
        // Same [sym, reel] lookup as AddPreJackpot.
        ShowResult((BaseSlotManager.instance as FortunePhoenixSlotManager).SpinResult.Respin_JackpotWin[sym, reel]);
    }
    /// <summary>
    /// Adds to the running total and tweens the text from the last shown total. From 0,
    /// ShowResult(500) counts 0 to 500, and a following ShowResult(300) counts 500 to 800. A total
    /// of 0 clears the text instead, and HIT restarts from its first frame.
    /// </summary>
    public void ShowResult(long score, float duration = 0.2f)
    {
        Score += score;

        if (Score == 0)
        {
            ResultScore.text = string.Empty;
        }
        else
        {
            ResultScore.gameObject.AddTween(new TweenTextMeshPro(PreScore, Score, duration, null, null));

            ResultScoreBoardAnim.Play("HIT", 0, 0f);
        }

        // PreScore must follow the last total so the next tween starts where this one ends.
        PreScore = Score;
    }
    void Skip()
    {
        // Jumps the board's running tween to its end.
        ResultScore.gameObject.FlushTween();
    }
    public void ShowBigwin(float duration = 0.5f)
    {
        // Counts the text down from Score to 0; the Score field is left unchanged.
        ResultScore.gameObject.AddTween(new TweenTextMeshPro(Score, 0, duration, null, null));
    }

    public bool EndReduce = false;
    /// <summary>
    /// Writes the text each frame as Score scaled by the share of duration left; Score 1000 over 2
    /// s shows 750 at 0.5 s. Stops once elapsed time passes duration.
    /// </summary>
    IEnumerator ReduceCoin(float duration)
    {
        // Any running tween is finished first so it cannot overwrite the per-frame text.
        ResultScore.gameObject.FlushTween();
        EndReduce = false;

        float time = 0f;

        while (!EndReduce)
        {
            ResultScore.text = (Score - Score * (time / duration)).ToString();
            time += Time.deltaTime;

            if (time > duration) EndReduce = true;

            yield return null;
        }
        yield break;
    }
    public void SkipBigwin()
    {
        ResultScore.gameObject.FlushTween();
    }
    public void SetRespinBet()
    {
        // "#,0" groups thousands with no decimals; bet 10000 shows X10,000 under a culture that
        // uses commas.
        RespinBet.text = "X" + SlotBet.instance.Bet.ToString("#,0");
    }
    /// <summary>
    /// Empties the ratio and hides each overlay that was created, keeping the instances in Symbols
    /// for reuse.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < Symbols.GetLength(0); i++)
        {
            for (int j = 0; j < Symbols.GetLength(1); j++)
            {
                if (Symbols[i, j] != null)
                {
                    Symbols[i, j].ResetRatio();
                    Symbols[i, j].gameObject.SetActive(false);
                }
            }
        }
    }
}
