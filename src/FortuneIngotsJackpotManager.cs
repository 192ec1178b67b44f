/*
 * Jackpot display for this game. Start resets the count and hands the scatter-hit sound to the
 * shared JackpotManager. ShowJackpotUI saves the current background music. For five or more
 * jackpot symbols it opens the multipot UI and turns on the matching win object. HideJackpotUI
 * turns all of those objects off again.
 */
using UnityEngine;

public class FortuneIngotsJackpotManager : BaseJackpotManager
{
    [SerializeField] GameObject jackpotObj;
    [SerializeField] GameObject[] jackpotWinObj;

	[Header("[Jackpot Sound PATH]")]
    public string SOUND_SCATTER_HIT;
    
    public void Start()
    {
        jackpotCount = 0;

        if (null != JackpotManager.instance)
        {
            JackpotManager.instance.SOUND_SCATTER_HIT = SOUND_SCATTER_HIT;
        }
    }

    public override bool ShowJackpotUI()
    {
        if (!IsJackpot)
            return false;

        // The music name is always saved. The volume is saved only during free spins; otherwise 0
        // is stored.
        BaseSlotManager.instance.PreBgName = Sound.GetBgName();

        if (BaseSlotManager.instance.IsFreeSpinMode)
            BaseSlotManager.instance.PreBgVolume = Sound.GetBgVolume();
        else
            BaseSlotManager.instance.PreBgVolume = 0;

        // Counts of 3 or 4 return false, but the music has already been saved above.
        if (jackpotCount > 4)
        {
            JackpotManager.instance.ShowMultipotUI(jackpotWin, jackpotCount);
            PlayJackpotEvent(jackpotCount);
            return true;
        }
        return false;
    }

    public override void HideJackpotUI()
    {
        base.HideJackpotUI();

        StopJackpotEvent();
    }

    public void PlayJackpotEvent(int count)
    {
        // Counts 5 to 9 map to index count - 5. Any other count shows nothing.
        switch (count)
        {
            case 5:
                jackpotWinObj[0].SetActive(true);
                break;
            case 6:
                jackpotWinObj[1].SetActive(true);
                break;
            case 7:
                jackpotWinObj[2].SetActive(true);
                break;
            case 8:
                jackpotWinObj[3].SetActive(true);
                break;
            case 9:
                jackpotWinObj[4].SetActive(true);
                break;
        }
    }
    
    public void StopJackpotEvent()
    {
        for(int i = 0; i < jackpotWinObj.Length; ++i)
        {
            jackpotWinObj[i].SetActive(false);
        }
    }
}
