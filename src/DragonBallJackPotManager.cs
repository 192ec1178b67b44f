/*
 * Delegates showing and hiding the jackpot UI to DBJackpotManager, and saves the current
 * background music name and volume first.
 */
using UnityEngine;

public class DragonBallJackPotManager : BaseJackpotManager
{
    public override bool ShowJackpotUI()
    {
        if (IsJackpot == false)
            return false;

        BaseSlotManager.Instance.PreBgName = Sound.GetBgName();

        // The volume is kept only in free spin mode; otherwise 0 is stored.
        if (BaseSlotManager.Instance.IsFreeSpinMode == true)
            BaseSlotManager.Instance.PreBgVolume = Sound.GetBgVolume();
        else
            BaseSlotManager.Instance.PreBgVolume = 0;

        return DBJackpotManager.instance.ShowJackpot();
    }

    public override void HideJackpotUI()
    {
        DBJackpotManager.instance.CloseJackpotUI();
    }
}
