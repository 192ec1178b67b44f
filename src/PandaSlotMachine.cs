/*
 * Slot machine for this game. It sets up a fixed start screen, runs the reel-stop sequence with
 * speed reels, an optional back spin of the last reel and extra-expand effects, turns columns into
 * wild or bamboo symbols on request, and lists the visible symbols in row order. ReelEnd is the
 * stop coroutine. ExpandExtra, Expandbonus and ExpandWild are called per column from outside.
 * State shared between these calls includes the isbonus2 counter, reset at the end of ReelEnd; the
 * per-reel extraEffects built in InitSlotMachine; and SOUND_REELSTOP_4, which holds reel 4's stop
 * sound during a back spin.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using LitJson;

using TMPro;

public class PandaSlotMachine : BaseSlotMachine
{
    int SetDisplaySymbolCounter;
    int isbonus2 = 0;
    /// <summary>
    /// Fifteen slots, for three rows by five reels, filled by SortDisplaySymbols.
    /// </summary>
    PandaSymbols[] mySymbols = new PandaSymbols[15];
    public GameObject speedReelBG4;

    public PandaExtraEffect extraEffect;
    public PandaExtraEffect[] extraEffects;

    string SOUND_REELSTOP_4;
    public string SOUND_BIGBAMBOO_EXPAND;

    /// <summary>
    /// The enum values are symbol indices passed to DoExp.
    /// </summary>
    public enum EXP_SYMBOL_TYPE
    {
        WILD = 110,
        GREENBAMBOO = 20,
        REDBAMBOO = 30,
    }

    public enum EXP_TYPE
    {
        WILD = 0,
        EXTRA = 1,
        BONUS = 2,
    }

    public override void ReelInitDisplaySymbols(int[][] values)
    {
        // The start screen always uses these fixed indices and ignores values. There are five rows
        // here, so the machine must not have more than five reels.
        int[][] initValues = new int[][] { 
                        new int[] { 1, 200, 13, 12 },
                        new int[] { 11, 5, 13, 11 },
                        new int[] { 100,13,100, 13 },
                        new int[] { 13, 6, 12, 11 },
                        new int[] { 2, 200, 4, 12} };
       
        for (int i = 0; i < reels.Length; ++i)
        {
            reels[i].ReelInitDisplaySymbols(initValues[i]);
        }
    }

    protected override IEnumerator ReelEnd()
    {
        // In DIRECT mode the delay animations are shown on every reel and run for one second
        // before the first stop.
        if (PandaGameMode.instance.gameMode == PandaGameMode.EXTRA_BONUS_MODE.DIRECT)
        {
            ExtraStart();
            yield return new WaitForSeconds(1.0f);
        }

        bool soundExtra = true;

        for (int i = 0; i < reels.Length; ++i)
        {

            // A speed reel shows its backdrop and waits addStopTime. Other reels after the first
            // wait reelStopTimeTerm, or nothing when the spin is skipped.
            if (BaseSlotManager.instance.SpinResult.SpeedReel[i] != 0)
            {
                reels[i].ShowSpeedReelBG();
                yield return new WaitForSeconds(addStopTime);
            }
            else if (i != 0)
            {
                yield return new WaitForSeconds(reelStopTimeTerm * (!bSpinSkip ? 1.0f : 0.0f));
            }

            // In RETURN mode the last reel first stops at a random position and is spun back to
            // its real target after the loop.
            if(PandaGameMode.instance.speedReelMode == PandaGameMode.SPEEDREEL_MODE.RETURN)
            {
                if (i == reels.Length - 1)
                {
                    // The real stop sound is saved and swapped for the stop sound of the first
                    // stop; it is restored before the back spin.
                    SOUND_REELSTOP_4 = BaseSlotMachine.instance.reels[i].reelStopSound;
                    BaseSlotMachine.instance.reels[i].reelStopSound = BaseSlotManager.instance.SOUND_REELSTOP_STOP;

                    int num;

                    while (true)
                    {
                        // Rejection sampling over 0 to 49: values 9 to 12, 33 to 36 and 46 to 49
                        // are redrawn, which leaves 38 possible stop positions.
                        num = Random.Range(0, 50);
                        if (num > 45 && num < 50)
                        {
                            continue;
                        }
                        else if (num > 8 && num < 13)
                        {
                            continue;
                        }
                        else if(num > 32 && num < 37)
                        {
                            continue;
                        }
                        else
                        {
                            break;
                        }
                    }
                    reels[i].ReelStop(num);

                }
                else
                {
                    reels[i].ReelStop(targetIndexs[i]);
                }
            }
            else
            {
                if (PandaGameMode.instance.gameMode == PandaGameMode.EXTRA_BONUS_MODE.DIRECT && PandaExtraManager.instance.extraBitmap[i] == 1)
                {
                    if (soundExtra == true)
                    {
                        // The sound name is SOUND_EXTRA_EXPAND plus the extra count minus 2, so a
                        // count of 4 plays the name with suffix "2". The soundExtra flag limits it
                        // to one play per ReelEnd.
                        int extraCount = PandaExtraManager.instance.GetextraCount()-2;
                        GameManager.SoundPlay(((PandaSlotManager)BaseSlotManager.instance).SOUND_EXTRA_EXPAND + extraCount.ToString());
                        soundExtra = false;
                    }

                    // For ExtraNonPrize and ExtraDelayAni, index 1 is green and index 0 is the
                    // other mode.
                    if (PandaExtraManager.instance.GetBonusModeType() == PandaExtraManager.BONUS_MODE_TYPE.GREEN)
                    {
                        ((PandaSlotMachine)BaseSlotMachine.instance).extraEffects[i].ExtraNonPrize[1].SetActive(true);
                    }
                    else
                    {                        
                        ((PandaSlotMachine)BaseSlotMachine.instance).extraEffects[i].ExtraNonPrize[0].SetActive(true);
                    }                
                }

                // Each reel turns off its own delay animation from ExtraStart as it stops.
                SetExtraAniEnd(i);
                reels[i].ReelStop(targetIndexs[i]);
            }
        }

        // After all stops, reel 4 spins upward with the speed backdrop, stops at its real target
        // after 3.4 s, returns to downward and notifies the manager. The reel index 4 is fixed.
        if (PandaGameMode.instance.speedReelMode == PandaGameMode.SPEEDREEL_MODE.RETURN)
        {
            yield return new WaitForSeconds(1.0f);

            BaseSlotMachine.instance.reels[4].reelStopSound = SOUND_REELSTOP_4;
            reels[4].ReelDirection = ReelDirection.Up;

            reels[4].ShowSpeedReelBG();
            reels[4].ReelStart();

            yield return new WaitForSeconds(3.4f);
            reels[4].ReelStop(targetIndexs[4]);

            yield return new WaitForSeconds(0.6f);
            reels[4].ReelDirection = ReelDirection.Down;
            ((PandaSlotManager)BaseSlotManager.instance).OnEndBackSpin();
        }
        // Resets the big-bamboo counter that ExpandExtra raises.
        isbonus2 = 0;
    }

    private void ExtraStart()
    {
        for (int i = 0; i < ((PandaSlotMachine)BaseSlotMachine.instance).extraEffects.Length; ++i)
        {
            if (PandaExtraManager.instance.GetBonusModeType() == PandaExtraManager.BONUS_MODE_TYPE.GREEN)
            {
                ((PandaSlotMachine)BaseSlotMachine.instance).extraEffects[i].ExtraDelayAni[1].SetActive(true);
            }
            else
            {
                ((PandaSlotMachine)BaseSlotMachine.instance).extraEffects[i].ExtraDelayAni[0].SetActive(true);
            }
        }
    }

    private void SetExtraAniEnd(int reelIndex)
    {
        if (PandaExtraManager.instance.GetBonusModeType() == PandaExtraManager.BONUS_MODE_TYPE.GREEN)
        {
            ((PandaSlotMachine)BaseSlotMachine.instance).extraEffects[reelIndex].ExtraDelayAni[1].SetActive(false);
        }
        else
        {
            ((PandaSlotMachine)BaseSlotMachine.instance).extraEffects[reelIndex].ExtraDelayAni[0].SetActive(false);
        }
    }

    /// <summary>
    /// Turns rows 1 to 4 of column Col into the mode's bamboo. The big bamboo is drawn from the
    /// first row of column BigBambooBitmapIndex, only when Col is that column.
    /// </summary>
    public void ExpandExtra(int Col, int BigBambooBitmapIndex, int extraCount)
    {
        bool isBigBamboo = false;
        if (Col == BigBambooBitmapIndex)
        {
            isBigBamboo = true;
            ++isbonus2;
        }

        EXP_SYMBOL_TYPE isbonusmode;
        if (PandaExtraManager.instance.GetBonusModeType() == PandaExtraManager.BONUS_MODE_TYPE.GREEN)
        {
            isbonusmode = EXP_SYMBOL_TYPE.GREENBAMBOO;
        }
        else
        {
            isbonusmode = EXP_SYMBOL_TYPE.REDBAMBOO;
        }

        // Rows 1 to 4 are changed, and each receives its row number and the extra count.
        for (int j = 1; j < 5; ++j)
        {
            ((PandaSymbols)reels[Col].symbols[j]).DoExp(j, (int)isbonusmode, (int)EXP_TYPE.EXTRA, extraCount, false);
        }

        if (Col == BigBambooBitmapIndex)
        {
                GameManager.SoundPlay(((PandaSlotMachine)BaseSlotMachine.instance).SOUND_BIGBAMBOO_EXPAND);
        }

        // The big bamboo is drawn on row 1 of its column, right after the expand sound.
        if (isBigBamboo)
        {
            ((PandaSymbols)reels[BigBambooBitmapIndex].symbols[1]).DoBigBamboo((int)isbonusmode, extraCount);
        }

        // Clears the non-prize overlays on every reel after the expansion.
        SetExtraOut();
    }

    private void SetExtraOut()
    {
        for (int i = 0; i < ((PandaSlotMachine)BaseSlotMachine.instance).extraEffects.Length; ++i)
        {
            if (PandaExtraManager.instance.GetBonusModeType() == PandaExtraManager.BONUS_MODE_TYPE.GREEN)
            {
                if (((PandaSlotMachine)BaseSlotMachine.instance).extraEffects[i].ExtraNonPrize[1].activeSelf)
                {
                    ((PandaSlotMachine)BaseSlotMachine.instance).extraEffects[i].ExtraNonPrize[1].SetActive(false);
                }
            }
            else
            {
                if (((PandaSlotMachine)BaseSlotMachine.instance).extraEffects[i].ExtraNonPrize[0].activeSelf)
                {
                    ((PandaSlotMachine)BaseSlotMachine.instance).extraEffects[i].ExtraNonPrize[0].SetActive(false);
                }
            }
        }
    }

    public void ExpandWild(int Col)
    {
        int SYMBOL_WILD = FindWild(Col);

        // FindWild only returns 0 to 2, including 0 when no wild is found, so this range holds for
        // every column.
        if(SYMBOL_WILD >= 0 && SYMBOL_WILD < 3)
        {
            for (int j = 1; j < 5; ++j)
            {
                ((PandaSymbols)reels[Col].symbols[j]).DoExp(j, (int)EXP_SYMBOL_TYPE.WILD, (int)EXP_TYPE.WILD, 0, false);
            }
        }
    }

    private int FindWild(int reel)
    {

        for (int i = 1; i < 4; i++)
        {
            // Symbol 101 is searched in rows 1 to 3, and the result is shifted down by one.
            if (reels[reel].symbols[i].GetCurrentIndex() == 101)
            {
                return i - 1;
            }
        }
        return 0;
    }

    public void Expandbonus(int Col, int BigBambooBitmapIndex, int BigBambooBitmapcount)
    {
        int VerticalBonus =0;
        // VerticalBonus ends as the last row, from 1 to Length−2, that holds 11 or 12, or 0 if
        // there is none.
        for (int j = 1; j < reels[Col].symbols.Length - 1; j++)
        {
           if (reels[Col].symbols[j].GetCurrentIndex() == 11 || reels[Col].symbols[j].GetCurrentIndex() == 12)
           {
                VerticalBonus = j;
           }
        }
        int SYMBOL_WILD = Findbonus(Col);

        // Findbonus, like FindWild, returns 0 to 2, so this condition always holds.
        if (SYMBOL_WILD >= 0 && SYMBOL_WILD < 4)
        {
            EXP_SYMBOL_TYPE isbonusmode;
    
            if (PandaExtraManager.instance.GetBonusModeType() == PandaExtraManager.BONUS_MODE_TYPE.GREEN)
            {
                isbonusmode = EXP_SYMBOL_TYPE.GREENBAMBOO;
            }
            else
            {
                isbonusmode = EXP_SYMBOL_TYPE.REDBAMBOO;
            }

            for (int j = 1; j < 5; ++j)
            {
                ((PandaSymbols)reels[Col].symbols[j]).DoExp(j, (int)isbonusmode, (int)EXP_TYPE.BONUS, VerticalBonus, (BigBambooBitmapcount >= 3));
            }

            // Three or more big-bamboo cells both set the DoExp flag above and schedule the huge
            // bamboo.
            if(BigBambooBitmapcount >= 3)
            {
                StartCoroutine(HugeBamboo(Col, BigBambooBitmapIndex, (int)isbonusmode, BigBambooBitmapcount));
            }
        }
    }

    IEnumerator HugeBamboo(int Col, int BigBambooBitmapIndex, int isbonusmode, int BigBambooBitmapcount)
    {
        // Waits 1.5 s plus the manager's extra delay, so the column expansion plays first.
        yield return new WaitForSeconds(1.5f + ((PandaSlotManager)BaseSlotManager.instance).m_BigBambooDelay);

        if (Col == BigBambooBitmapIndex)
        {
            GameManager.SoundPlay(((PandaSlotMachine)BaseSlotMachine.instance).SOUND_BIGBAMBOO_EXPAND);
        }
  
        ((PandaSymbols)reels[BigBambooBitmapIndex].symbols[1]).DoBigBamboo(isbonusmode, BigBambooBitmapcount);

    }

    private int Findbonus(int reel)
    {

        for (int i = 1; i < 4; i++)
        {
            if (PandaExtraManager.instance.GetBonusModeType() == PandaExtraManager.BONUS_MODE_TYPE.GREEN)
            {
                if (reels[reel].symbols[i].GetCurrentIndex() == 11)
                {
                    return i - 1;
                }
            }
            else
            {
                // Green mode looks for 11 and the other mode for 12, in rows 1 to 3.
                if (reels[reel].symbols[i].GetCurrentIndex() == 12)
                {
                    return i - 1;
                }
            }
        }
        return 0;
    }

    public PandaSymbols[] SortDisplaySymbols()
    {
        SetDisplaySymbolCounter = 0;

        // Fills the array row by row from row 4 down to row 2, each across reels 0 to 4, so
        // entries 0 to 4 are row 4, 5 to 9 are row 3, and 10 to 14 are row 2. The same array is
        // reused and returned on every call.
        for (int j = 4; j > 1; j--)
        {
            for (int i = 0; i < 5; i++)
            {
                mySymbols[SetDisplaySymbolCounter] = (PandaSymbols)reels[i].symbols[j];
                ++SetDisplaySymbolCounter;
            }
        }

        return mySymbols;
    }

    public bool HasNotableSymbol(int index)
    {
        // Only rows 1 and 2 are checked.
        for(int i=1; i < 3; ++i)
        {
            if (reels[index].symbols[i].GetCurrentIndex()== 200)
            {
                return true;
            }
        }

        return false;
    }

    public override void InitSlotMachine()
    {
        base.InitSlotMachine();
              
        // The array is sized by rowNum but indexed per reel, so rowNum must be at least
        // reels.Length.
        extraEffects = new PandaExtraEffect[rowNum];
        for (int i = 0; i < reels.Length; i++)
        {
            reels[i].transform.Translate(new Vector3(0, 0, 0));

            PandaExtraEffect cloneExtraEffect = Instantiate<PandaExtraEffect>(extraEffect);
            extraEffects[i] = cloneExtraEffect;
            extraEffects[i].transform.parent = this.transform;
            // Centres the effects around x = 0 using integer division. With rowNum 5, reel 0 sits
            // at −2×widthInterval and reel 4 at +2×widthInterval.
            extraEffects[i].transform.localPosition = new Vector3(i * widthInterval - (widthInterval * (rowNum / 2)), 0, 0);

            // The resting position is recorded after the base initialisation has placed the reel.
            reels[i].originalPos = reels[i].transform.localPosition;
            reels[i].ReelDirection = ReelDirection.Down;
        }
    }
}
