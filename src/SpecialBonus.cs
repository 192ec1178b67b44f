/*
 * Drives the special bonus button, showing either a collectable state with an effect or a
 * countdown to the next bonus, based on UserInfoManager.SpecialBonus. Init must run first, since
 * it stores the singleton, caches the Image and base position, and then slides the button up into
 * place. Collecting logs the action, starts the coin animation and asks the server; the reply
 * replaces the stored bonus info and rebuilds the button. While waiting, a UniRx timer ticks each
 * second, updates the countdown and, once time is up in the lobby, stops itself and requests fresh
 * bonus info.
 */
using System;
using System.Collections;
using PRIVORA;
using PRIVORA.Data;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

public class SpecialBonus : Hidable
{
    public static SpecialBonus instance;

    [SerializeField] private Sprite[] _specialbtnImg;
    private Image SpecialbtnImg;

    public GameObject effect;
    public Text SpecialBonusTimerText;
    public Text SpecialBonusCoinText;

    /// <summary>
    /// Mirrors spBonus.IsAvailable from the last update; CheckSpecialBonus reads it to decide
    /// whether to refetch.
    /// </summary>
    private bool SpecialBonusAvailable = true;

    // 특별 보너스 남은 시간.
    private DateTime SpecialBonusRemainTime;

    private Vector3 basePosition;
    /// <summary>
    /// Subscription of the running countdown; null whenever no timer runs.
    /// </summary>
    private IDisposable specialBonusObservable;

    public void Init()
    {
        instance = this;
        
        SpecialbtnImg = transform.GetComponent<Image>();
        basePosition = transform.position;

        SpecialBonusTimerText.Show();
        effect.SetActive(false);

        SpecialBonusTimerText.text = "- : - : -";

        SpecialBonusCoinText.transform.transform.Hide();
        SpecialBonusCoinText.transform.SetActive(false);

        UpdateSpecialBonusButton();

        var temp = transform.position;
        // Places the button two units below its base position so the tween can move it back up
        // over 0.5 seconds.
        transform.position = basePosition + Vector3.down * 2f;
        gameObject.AddTween(new Tween[]{new TweenMove(basePosition.x,basePosition.y, basePosition.z,0.5f, Tween.easeOutCirc)});
    }

    public void UpdateSpecialBonusButton(bool isProfile_ = true)
    {
        var spBonus = UserInfoManager.SpecialBonus;
        SpecialBonusAvailable = spBonus.IsAvailable;

        // 남은 시간 구해서 버튼 조정.
        if (!SpecialBonusAvailable)
        {
            // Stores the local time at which the next bonus is due: with 90 seconds remaining, it
            // is now plus 90 s, and CheckSpecialBonus counts down to it.
            SpecialBonusRemainTime = DateTime.Now.AddSeconds(spBonus.RemainingTimeToNext);
        }

        if (spBonus.IsAvailable)
        {
            // 대기 중일 때  ------------------------------------
            var specialBonusCoinImgIndex = GetSpecialBonusCoinImageIndex(spBonus.Coin);

            SpecialBonusCoinText.transform.SetActive(true);
            SpecialBonusTimerText.SetActive(false);
            SpecialbtnImg.sprite = _specialbtnImg[0];
            effect.SetActive(true);
            StopSpecialBonusTimer();
        }
        else
        {
            // When the bonus is unavailable and no time remains, neither branch changes the
            // button.
            if (0 < spBonus.RemainingTimeToNext)
            {
                SpecialBonusCoinText.transform.SetActive(false);
                SpecialbtnImg.sprite = _specialbtnImg[1];
                SpecialBonusTimerText.SetActive(true);
                effect.SetActive(false);
                StartSpecialBonusTimer();
            }
        }

        // isProfile_ lets a caller skip the coin refresh; OnSpecialBonusCollect passes false while
        // its own coin animation shows the gain.
        if (Profile.instance != null)
        {
            if (isProfile_)
            {
                
                Profile.instance.UpdateCoin();
            }
        }

    }

    public void OnSpecialBonusCollect()
    {
        var spBonus = UserInfoManager.SpecialBonus;
        var then = spBonus.Coin;
        
        if (spBonus.IsAvailable)
        {
            NetworkManager.Log(ActionLog.CATEGORY.Marketing, ActionLog.ACTION.STORE_SPECIAL_BONUS_ACCEPT_REWARD,
                spBonus.Coin.ToString());

            SpecialBonusTimerText.text = "- : - : -";

            // True whenever the bonus coin is positive; the server callback then skips Profile's
            // coin refresh, leaving the animation started below to show the new total.
            var isUpdateCoinAni = UserInfoManager.Point.Coin < then + UserInfoManager.Point.Coin;
            
            Profile.instance.UpdateCoinAnimation(then + UserInfoManager.Point.Coin, Profile.AniType.SERIAL, transform);
            // The lines after this call set the waiting look without waiting for the reply; the
            // callback then stores the returned bonus info and rebuilds the button from it.
            NetworkManager.instance.CollectSpecialBonus(spBonus,
                (jData) =>
                {
                    var newInfo = JsonUtil.Deserialize<PRIVORA.Data.SpecialBonus>(jData);

                    UserInfoManager.instance.specialBonusInfo = newInfo;
                    UpdateSpecialBonusButton(!isUpdateCoinAni);
                });

            effect.SetActive(false);
            SpecialBonusCoinText.transform.SetActive(false);
            SpecialbtnImg.sprite = _specialbtnImg[1];
        }
        else
        {
            Debug.Log("CollectSpecialBonus unavailable.");
        }
    }

    private void StartSpecialBonusTimer()
    {
        // Disposes any earlier subscription so only one countdown runs at a time.
        if (specialBonusObservable != null)
        {
            specialBonusObservable.Dispose();
        }

        // Timer fires once after a second and Repeat resubscribes, giving one tick per second
        // until disposed.
        specialBonusObservable = Observable.Timer(TimeSpan.FromSeconds(1)).Repeat()
            .Subscribe(_ => { CheckSpecialBonus(); });
    }

    private void StopSpecialBonusTimer()
    {
        if (specialBonusObservable != null)
        {
            // These visual changes happen only when a countdown was actually running.
            SpecialBonusTimerText.SetActive(false);
            effect.SetActive(true);
            specialBonusObservable.Dispose();
            specialBonusObservable = null;
        }
    }

    // 1초마다 호출됨.
    private void CheckSpecialBonus()
    {
        var diffTick = (SpecialBonusRemainTime.Ticks - DateTime.Now.Ticks);
        // Ticks are 100 ns, so multiplying by 1e-7 gives seconds, and the cast truncates toward
        // zero: 12,345,678,901 ticks becomes 1234 s, shown as "00:20:34".
        var diffSec = (long) (diffTick * 0.0000001);

        // A gap under one second truncates to 0 and still shows "00:00:00"; only a negative gap
        // shows the dashes.
        if (0 <= diffSec)
        {
            var remainTime = TimeSpan.FromSeconds(diffSec);
            SpecialBonusTimerText.text = remainTime.ToString();
        }
        else
        {
            SpecialBonusTimerText.text = "- : - : -";
        }

        // 스페셜 보너스를 다시 받을 수 있고, 로비 씬에 있으며, 남은 시간이 없다면 정보를 다시 요청.
        if (!SpecialBonusAvailable && GameManager.instance.CurrentState == GameManager.GameState.LOBBY &&
            diffSec <= 0)
        {
            // Stopped before the request so later ticks do not send more requests while the reply
            // is pending.
            StopSpecialBonusTimer();

            NetworkManager.instance.GetSpecialBonusInfo(_ => { UpdateSpecialBonusButton(); });
        }
    }

    /// <summary>
    /// Maps the coin amount to an index by strict thresholds: 20000 gives 0, 20001 gives 1, and
    /// 60001 gives 3.
    /// </summary>
    private int GetSpecialBonusCoinImageIndex(long coin)
    {
        if (60000 < coin)
        {
            return 3;
        }

        if (40000 < coin)
        {
            return 2;
        }

        if (20000 < coin)
        {
            return 1;
        }

        return 0;
    }

    IEnumerator CoinCollectCoroutine()
    {
        yield return new WaitForSeconds(1.4f);
    }

    private void CoinCollectEnd()
    {
        // Stops every coroutine on this component, not only CoinCollectCoroutine.
        StopAllCoroutines();
    }
}
