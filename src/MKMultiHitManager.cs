/*
 * Counts a coin figure up from a start value to a target value over a set time while a DOTween
 * scale tween enlarges the text. ShowNormalHit and ShowMultiHit load the shared count fields and
 * set workFlag. Update then rewrites the text every frame until the duration has passed.
 * ShowMultiHit and HideMultiHit also switch the multiplier overlay on symbols of reels flagged in
 * MKGameMode.peachDrop, and start or stop prize symbol playback. PrepareMultiplier marks such idle
 * symbols as Unuse before peaches drop.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class MKMultiHitManager : MonoBehaviour
{
    public static MKMultiHitManager instance;

    [SerializeField]
    GameObject multiHitEffect;
    [SerializeField]
    TextMeshPro multiHitText;

    long startCoin;
    long targetCoin;
    long currentCoin;

    float duration;
    float currTime;

    /// <summary>
    /// True while Update is counting; cleared on the frame the elapsed time reaches duration.
    /// </summary>
    bool workFlag;

    private void Awake()
    {
        instance = this;
    }

    public void ShowNormalHit(long StartCoin, long TargetCoin, float Duration = 0f)
    {
        // A zero target returns before any field changes, so the text is not shown and a count
        // already running keeps going.
        if(TargetCoin == 0)
        {
            return;
        }

        startCoin = StartCoin;
        currentCoin = StartCoin;
        targetCoin = TargetCoin;

        duration = Duration;
        currTime = 0;

        workFlag = true;

        multiHitText.transform.localScale = new Vector3(1, 1, 1);
        multiHitText.transform.DOScale(new Vector3(1, 1, 1), 0.01f);

        multiHitText.gameObject.SetActive(true);

        multiHitText.text = CoinToString(currentCoin);

        // With the default Duration of 0, the next Update finds currTime at or past duration and
        // writes the target at once.
        multiHitText.transform.DOScale(new Vector3(2, 2, 2), Duration);
    }

    public void SetMultiplier(bool show)
    {
        for (int i = 0; i < 5; i++)
        {
            if(MKGameMode.instance.peachDrop[i] != 1)
            {
                continue;
            }

            // Only rows 1 to Length-2 are checked, so the first and last symbol of each reel are
            // skipped; with 5 symbols that is j = 1, 2, 3.
            for (int j = 1; j < BaseSlotMachine.Instance.reels[i].symbols.Length - 1; j++)
            {
                if (BaseSlotMachine.Instance.reels[i].symbols[j].GetCurrentIndex() == -2)
                {
                    if (show)
                    {
                        ((MonkeyKingSymbols)BaseSlotMachine.Instance.reels[i].symbols[j]).ShowMultiplier();
                    }
                    else
                    {
                        ((MonkeyKingSymbols)BaseSlotMachine.Instance.reels[i].symbols[j]).HideMulti();
                    }
                }
            }
        }
    }
    public void PrepareMultiplier()
    {
        for (int i = 0; i < 5; i++)
        {
            if (MKGameMode.instance.peachDrop[i] != 1)
            {
                continue;
            }

            for (int j = 1; j < BaseSlotMachine.Instance.reels[i].symbols.Length - 1; j++)
            {
                // Only symbols still Idle are switched, so ones already in another action keep it.
                if (BaseSlotMachine.Instance.reels[i].symbols[j].GetCurrentIndex() == -2
                    && ((MonkeyKingSymbols)BaseSlotMachine.Instance.reels[i].symbols[j]).nowAction == BaseSymbol.Symbol_Action.Idle)
                {
                    ((MonkeyKingSymbols)BaseSlotMachine.Instance.reels[i].symbols[j]).ChangeSymbolAction(BaseSymbol.Symbol_Action.Unuse);
                }
            }
        }
    }

    public void ShowMultiHit(long StartCoin, long TargetCoin, float Duration)
    {
        SetMultiplier(true);
        BasePrizeManager.Instance.PlayPrizeSymbol();
        
        startCoin = StartCoin;
        currentCoin = StartCoin;
        targetCoin = TargetCoin;

        duration = Duration;
        currTime = 0;

        workFlag = true;

        multiHitText.transform.localScale = new Vector3(1, 1, 1);
        multiHitText.transform.DOScale(new Vector3(1, 1, 1), 0.01f);

        multiHitEffect.SetActive(true);
        multiHitText.gameObject.SetActive(true);

        multiHitText.text = CoinToString(currentCoin);
        
        multiHitText.transform.DOScale(new Vector3(4, 4, 4), Duration);
    }

    /// <summary>
    /// workFlag is left as it is, so a count still running keeps writing to the hidden text until
    /// its duration ends.
    /// </summary>
    public void HideMultiHit()
    {
        SetMultiplier(false);
        BasePrizeManager.Instance.StopPrizeSymbol();
        
        multiHitText.transform.localScale = new Vector3(1, 1, 1);
        multiHitText.transform.DOScale(new Vector3(1, 1, 1), 0.01f);

        multiHitEffect.SetActive(false);
        multiHitText.gameObject.SetActive(false);
    }

    private string CoinToString(long coin)
    {
        return coin.ToString("#,0");
    }

    private void Update()
    {
        if (!workFlag)
        {
            return;
        }

        currTime += Time.deltaTime;
        if (currTime >= duration)
        {
            currentCoin = targetCoin;
            multiHitText.text = CoinToString(currentCoin);
            workFlag = false;
            return;
        }

        // Linear interpolation, done in float and truncated by the cast: start 100, target 1100,
        // duration 2s and currTime 0.5s give 100 + 1000 × 0.25 = 350.
        currentCoin = (long)((startCoin + (targetCoin - startCoin) * (currTime /duration)));
        multiHitText.text = CoinToString(currentCoin);
    }
}
