/*
 * Runs one slot spin from start to finish for a game whose server reply type is T.
 * OnSpinStartEnter charges the bet, or counts down a free spin, and resets the jackpot, prize and
 * button UI. It then sends the spin request and starts the reels at once. It waits frame by frame
 * until the reply callback stores the response and sets isCallback, then enforces a minimum spin
 * time before calling SpinEnd. Subclasses react to the stored reply through OnSpinRequestCallback.
 */
using PRIVORA.Data;

using SlotCommon;

using UnityEngine;
using UnityEngine.UI;



public class BaseSlotManager<T> : BaseSlotManager where T : SpinResponse, new()

{

    /// <summary>
    /// Casts the stored base response to T; this gives null if the stored object is not a T.
    /// </summary>
    public T SpinResult { get => spinResponse as T; }

    new void Awake()

    {

        // Seeds an empty T so SpinResult has a value before the first server reply arrives.
        spinResponse = new T() as SpinResponse;

    }

    protected override System.Collections.IEnumerator OnSpinStartEnter()
    {
        Singleton<BaseSlotMachine>.a.startspin = true;
        if (IsFreeSpinMode)
        {
            Singleton<BaseJackpotManager>.a.StopJackpotSymbols();
            Singleton<BasePrizeManager>.a.StopPrizeSymbol();

            // Shows the free spins left in the previous response, minus the one this spin uses.
            SpinButton.instance.UpdateInSlotInfo(BaseSlotManager.a.SpinResult.FreeSpin - 1);
        }
        else
        {
            StopCoroutine("ShowInactivityWarning");
            HideInactivityWarning();
            if (!IsBankruptMode)
            {
                // Only paid, non-bankrupt spins deduct the bet here.
                UserInfoManager.Point.CoinOut(SlotBet.instance.TotalBet);
                WinCoin.instance.Clear();
            }
        }

        // Cleared before the request so the wait loop below waits for this spin's reply, not an
        // earlier one.
        isCallback = false;

        BaseSlotUI.a.OnSpinStart();

        Singleton<BaseJackpotManager>.a.StopJackpotSymbols();
        Singleton<BaseJackpotManager>.a.HideJackpotUI();
        Singleton<BasePrizeManager>.a.StopPrizeSymbol();

        Profile.instance.UpdatePoint(-1);
        SpinButton.instance.SetState(SpinButtonState.STOP_DISABLED);

        DebugUI.Clear();

        OnSpinStart();
        NetworkManager.instance.Spin(UserInfoManager.instance.CurrentSlotInfo.Uuid, SlotBet.instance.Bet, IsBankruptMode ? 1 : 0, null, spinType, (T jData) =>
        {
            spinResponse = jData;

            Singleton<BaseSlotMachine>.a.SetTargetIndxes(spinResponse.ReelStop);
            Singleton<BasePrizeManager>.a.CreatPrizeList(spinResponse);
            Singleton<BaseJackpotManager>.a.SetJackpot();
            if (IsFreeSpinMode)
            {
                AddFreeWins();
            }
            // Set only after reel stops, prizes and jackpot are applied, so the wait loop resumes
            // with complete data.
            isCallback = true;
            OnSpinRequestCallback();
        }, debug_StopIndexs);

        Singleton<BaseSlotMachine>.a.SpinStart();



        yield return null;

        float processTime = 0;

        while (!isCallback)
        {
            processTime += Time.deltaTime;
            yield return null;
        }

        if (!IsFreeSpinMode && !IsBankruptMode)
        {
            // With stopButtonEnableTime 1.0 and a reply after 0.3 seconds, the stop button is
            // enabled 0.7 seconds later, unless the last reel has already stopped.
            gameObject.AddTween(
                new TweenDelay(stopButtonEnableTime - processTime)
                .EndEvent(() =>
                {
                    if (!Singleton<BaseSlotMachine>.a.IsLastReelStop)
                        SpinButton.instance.SetState(SpinButtonState.STOP_ENABLED);
                }));
        }

        // Sets a minimum spin length: with spinDuration 2.0 and a reply after 0.5 seconds, it
        // waits 1.5 seconds more; a slower reply ends the spin at once.
        if (processTime < spinDuration)
        {
            yield return new WaitForSeconds(spinDuration - processTime);
        }

        Singleton<BaseSlotMachine>.a.SpinEnd();
    }

    /// <summary>
    /// Called inside the reply callback after the response is applied and isCallback is set.
    /// </summary>
    public virtual void OnSpinRequestCallback()
    {

    }
}
