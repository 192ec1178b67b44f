/*
 * Animates a win amount on a text label. A Show call records the start value, target value and
 * duration, and Update then counts the label from start to target each frame until the time runs
 * out. ShowNormalHit shows the label at double scale. ShowMultiHit also enables the effect object
 * and grows the text from scale 1 to 3 over the same duration. HideMultiHit switches both objects
 * off but does not stop the count.
 */
using DG.Tweening;
using UnityEngine;

public class GDMultiHitManager : MonoBehaviour
{
	public static GDMultiHitManager instance;

	[SerializeField]
	GameObject multiHitEffect;

	[SerializeField]
	TMPro.TextMeshPro multiHitText;

	long startCoin;
	long targetCoin;
	long currentCoin;

	float duration;
	float currTime;

	bool workFlag = false;


	void Awake()
	{
		instance = this;
	}

	public void ShowNormalHit(long StartCoin, long TargetCoin, float Duration)
	{
		startCoin = StartCoin;
		currentCoin = StartCoin;
		targetCoin = TargetCoin;
		duration = Duration;
		currTime = 0;
		workFlag = true;

		multiHitText.transform.localScale = new Vector3(2, 2, 2);

		multiHitText.gameObject.SetActive(true);

		multiHitText.text = CoinToString(currentCoin);
	}
	public void ShowMultiHit(long StartCoin, long TargetCoin, float Duration)
	{
		startCoin = StartCoin;
		currentCoin = StartCoin;
		targetCoin = TargetCoin;
		duration = Duration;
		currTime = 0;
		workFlag = true;

		multiHitText.transform.localScale = new Vector3(1, 1, 1);

		multiHitText.transform.DOScale(1, 0.01f);
		multiHitEffect.SetActive(true);
		multiHitText.gameObject.SetActive(true);

		multiHitText.text = CoinToString(currentCoin);

		multiHitText.transform.DOScale(3, duration);
	}

	public void HideMultiHit()
	{
		multiHitEffect.SetActive(false);
		multiHitText.gameObject.SetActive(false);
	}

	string CoinToString(long coin)
	{
		return coin.ToString("#,0");
	}

	void Update()
	{
		if (!workFlag)
		{
			return;
		}

		currTime += Time.deltaTime;
		// A duration of 0, which the slot manager passes to ShowNormalHit, lands here on the first
		// frame, so the label jumps straight to the target.
		if (currTime >= duration)
		{
			currentCoin = targetCoin;
			multiHitText.text = CoinToString(currentCoin);
			workFlag = false;
			return;
		}

		// Linear interpolation, truncated toward zero by the cast; e.g. start 100, target 1100,
		// duration 1 s at currTime 0.25 gives 100 + 1000 × 0.25 = 350.
		currentCoin = (long)(startCoin + (targetCoin - startCoin) * (currTime / duration));
		multiHitText.text = CoinToString(currentCoin);
	}
}
