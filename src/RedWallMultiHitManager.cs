/*
 * Counts a coin figure on a TextMesh from a start amount up to a target over a given time. Either
 * Show method seeds the shared start, target, duration and timer fields and raises workFlag.
 * Update then interpolates the figure each frame until the time is used up. ShowMultiHit also
 * shows an effect object and grows the text with DOTween. HideMultiHit hides both but leaves
 * workFlag as it is.
 */
using DG.Tweening;
using UnityEngine;

public class RedWallMultiHitManager : MonoBehaviour
{
    public static RedWallMultiHitManager instance;

    [SerializeField] private GameObject multiHitEffect = null;
    [SerializeField] private TextMesh multiHitText = null;
    private long startCoin = 0;
    private long targetCoin = 0;
    private long currentCoin;
    private float duration = 0.0f;
    private float currTime = 0.0f;
    private bool workFlag = false;


    private void Awake()
    {
        instance = this;
    }

    public void ShowNormalHit(long StartCoin, long TargetCoin, float Duration)
    {
        startCoin = StartCoin;
        currentCoin = StartCoin;
        targetCoin = TargetCoin;
        duration = Duration;
        currTime = 0.0f;
        workFlag = true;
        // Normal hits use a fixed scale of 2 with no tween or effect object.
        multiHitText.transform.localScale = new Vector3(2f, 2f, 2f);
        multiHitText.gameObject.SetActive(true);
        multiHitText.text = CoinToString(currentCoin);
    }

    public void ShowMultiHit(long StartCoin, long TargetCoin, float Duration)
    {
        startCoin = StartCoin;
        currentCoin = StartCoin;
        targetCoin = TargetCoin;
        duration = Duration;
        currTime = 0.0f;
        workFlag = true;
        multiHitText.transform.localScale = new Vector3(1f, 1f, 1f);
        multiHitText.transform.DOScale(1f, 0.01f);
        multiHitEffect.SetActive(true);
        multiHitText.gameObject.SetActive(true);
        multiHitText.text = CoinToString(currentCoin);
        // The scale grows from 1 to 3 over the same time the figure takes to count up.
        multiHitText.transform.DOScale(3f, Duration);
    }

    public void HideMultiHit()
    {
        multiHitEffect.SetActive(false);
        multiHitText.gameObject.SetActive(false);
    }

    private string CoinToString(long coin)
    {
        // "#,0" groups thousands with the current culture's separator, so 1234567 becomes
        // 1,234,567.
        return coin.ToString("#,0");
    }

    private void Update()
    {
        if (!workFlag)
        {
            return;
        }
        currTime += Time.deltaTime;
        // This check comes before the division below. With a Duration of 0, as OnFreeWinPrizeEnter
        // passes, the first frame jumps straight to the target without dividing by zero.
        if (currTime >= duration)
        {
            currentCoin = targetCoin;
            multiHitText.text = CoinToString(currentCoin);
            workFlag = false;
            return;
        }
        // Linear interpolation truncated to long. For example, start 100, target 300, duration 1
        // and currTime 0.25 give 100 + 200 × 0.25 = 150.
        currentCoin = (long)(startCoin + ((targetCoin - startCoin) * (currTime / duration)));
        multiHitText.text = CoinToString(currentCoin);
    }
}
