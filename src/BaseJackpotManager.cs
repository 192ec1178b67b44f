using UnityEngine;

/// <summary>
/// The jackpot of the last spin (how many jackpot symbols, what it paid) and its display.
/// </summary>
public class BaseJackpotManager : Singleton<BaseJackpotManager>
{
    protected int jackpotCount;
    protected long jackpotWin;

    public bool IsJackpot
    {
        get { return jackpotWin > 0; }
    }

    /// <summary>
    /// Reads the jackpot of the spin answer just received.
    /// </summary>
    public virtual void SetJackpot()
    {
        jackpotCount = BaseSlotManager.instance.SpinResult.JackpotCount;
        jackpotWin = BaseSlotManager.instance.SpinResult.JackpotWin;
    }

    public long GetJackpotWin()
    {
        return jackpotWin;
    }

    /// <summary>
    /// Shows the jackpot overlay when the spin won one and says whether it did. The music playing
    /// is kept to be brought back after the overlay (its volume only in free spins, otherwise 0).
    /// </summary>
    public virtual bool ShowJackpotUI()
    {
        if (!IsJackpot)
            return false;

        BaseSlotManager.instance.PreBgName = Sound.GetBgName();

        if (BaseSlotManager.instance.IsFreeSpinMode)
            BaseSlotManager.instance.PreBgVolume = Sound.GetBgVolume();
        else
            BaseSlotManager.instance.PreBgVolume = 0;

        JackpotManager.instance.ShowJackpotUI(jackpotWin);
        return true;
    }

    /// <summary>
    /// Machines without the shared jackpot overlay have nothing to hide.
    /// </summary>
    public virtual void HideJackpotUI()
    {
        if (JackpotManager.instance != null)
        {
            JackpotManager.instance.HideAll();
        }
    }

    public void PlayJackpotSymbols()
    {
        BaseSlotMachine.instance.PlayJackpotSymbols();
    }

    public void StopJackpotSymbols()
    {
        BaseSlotMachine.instance.StopSymbols();
    }
}
