/*
 * Runs a twelve-slot daily bonus wheel whose slot labels come from the server's wheel price list.
 * A spin starts on any touch or click, or by itself after a short countdown. OnSpin sets Working
 * and loops a fast rotation while CollectWheel is pending. Turn then swaps that loop for a tween
 * that stops on the returned HitIndex, plays the hit animation, shows the coin reward and closes.
 * Each frame, Update tilts the pin from the wheel's angle so it looks as if it catches on the slot
 * pegs.
 */
using DG.Tweening;
using PRIVORA.Data;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using I2.Loc;
using System;

public class UIPopup_DailyBonusWheel : UIPopup
{
    const int rotateNum = 3;
    /// <summary>
    /// Pin angles are measured inside each 30 degree slot. From 22 to 30 and from 0 to 5 the pin
    /// rises, from 5 to 15 it falls back, and elsewhere it rests at zero.
    /// </summary>
    const float rotatePinStart = 22.0f;
    const float rotatePin = 2f;
    const float AnglePinHight = 5;
    const float AnglePinRow = 15;
    Animator WheelAni;
    GameObject WheelObject;
    GameObject PinObject;
    GameObject SpinAnimObj;
    UnityEngine.UI.Text[] wheelcoin = new UnityEngine.UI.Text[12];
    UnityEngine.UI.Text autospinsecond;

    bool Working;

    Tweener tween;

    protected override void Awake()
    {
        base.Awake();

        WheelAni = transform.GetComponent<Animator>();
        WheelObject = transform.Find("Dialog/BonusWheel/images").gameObject;
        PinObject = transform.Find("Dialog/BonusWheel_Pin").gameObject;
        SpinAnimObj = transform.Find("Dialog/TouchToSpin").gameObject;
        autospinsecond = transform.Find("Dialog/auto spin in").GetComponent<Text>();

        for (int i = 0; i < 12; i++)
        {
            // The labels Number1 to Number12 map to price indices 0 to 11.
            wheelcoin[i] = transform.Find("Dialog/BonusWheel/images/Text/Number" + (i + 1).ToString()).GetComponent<Text>();
        }
        SetUp();
    }

    public override void Init(params object[] args_)
    {
        base.Init(args_);

        Working = false;
        StartCoroutine(countseconds(autospinsecond));
    }

    IEnumerator countseconds(UnityEngine.UI.Text text)
    {
        // Waits 1.5 s, then shows 3, 2 and 1 one second apart. If no spin has started by then, it
        // spins by itself.
        int timecount = 3;
        yield return new WaitForSeconds(1.5f);

        while (timecount > 0)
        {
            text.text = "Auto Spin in " + timecount--;
            yield return new WaitForSeconds(1.0f);
        }
        if (!Working)
            OnClick_BtnCollect();
    }
    public void Update()
    {
        // Input is polled each frame only while no spin is running. OnSpin sets Working at once,
        // so polling stops after the first press.
        if (!Working)
        {
            if (Input.touchCount > 0 || Input.GetMouseButton(0))
                OnClick_BtnCollect();
        }

        // Example for the rising branch: at wheel z = 350, (15 + 10) % 30 = 25, which is at least
        // 22. The pin is then set to (353 + 10) % 30 * 2 = 3 * 2 = 6 degrees.
        if (((AnglePinRow + (360.0f - WheelObject.transform.localEulerAngles.z)) % 30 >= rotatePinStart) || ((AnglePinRow + (360.0f - WheelObject.transform.localEulerAngles.z)) % 30 < AnglePinHight))
        {
            PinObject.transform.rotation = Quaternion.Euler(0, 0, (353.0f + (360.0f - WheelObject.transform.localEulerAngles.z)) % 30 * rotatePin);
        }
        else
        {
            if ((AnglePinRow + (360.0f - WheelObject.transform.localEulerAngles.z)) % 30 >= AnglePinHight && (AnglePinRow + (360.0f - WheelObject.transform.localEulerAngles.z)) % 30 < AnglePinRow)
            {
                // Example for the falling branch: at z = 340, (15 + 20) % 30 = 5. The pin is set
                // to 60 - ((353 + 20) % 30 * 2 * 13 / 10) = 60 - 33.8 = 26.2 degrees, and the
                // angle shrinks as the offset grows.
                PinObject.transform.rotation = Quaternion.Euler(0, 0, AnglePinRow * 4 - (353.0f + (360.0f - WheelObject.transform.localEulerAngles.z)) % 30 * rotatePin * 13 / 10);
            }
            else
            {
                PinObject.transform.rotation = Quaternion.Euler(Vector3.zero);
            }

        }
    }

    void SetUp()
    {
        for (int i = 0; i < 12; i++)
            wheelcoin[i].text = Util.ToNumber(UserInfoManager.instance.WheelBonus.Price[i]);
    }

    void OnSpin()
    {
        if (Working) return;
        Working = true;
        WheelAnimator("touch");
        NetworkManager.Log(ActionLog.CATEGORY.WHEEL, ActionLog.ACTION.WHEEL_SPIN_BUTTON, string.Empty);

        // An endless loop of twelve turns every 7 s keeps the wheel moving while the server picks
        // the result.
        tween = WheelObject.transform.DORotate(new Vector3(0, 0, -360.0f * 12), 7f, RotateMode.FastBeyond360).SetLoops(-1);

        NetworkManager.instance.CollectWheel((WheelResult result) =>
        {
            // With no result the popup closes without a reward.
            if (null == result)
            {
                Close();
                return;
            }
            Turn(result);
            WheelAnimator("spin");
            Sound.Play("Meta_roulette", false);
        });
    }

    void Turn(WheelResult wheelresult)
    {
        NetworkManager.Log(ActionLog.CATEGORY.WHEEL, ActionLog.ACTION.WHEEL_SPIN_BUTTON, string.Format("HitIndex: {0}", wheelresult.HitIndex));
        Debug.LogFormat("StopIndex({0})", wheelresult.HitIndex);

        // The parent is captured here because the reward animation is played from it after delays.
        var parentObj = transform.parent.gameObject;

        tween.Kill(false);
        tween = WheelObject.transform.DORotate(new Vector3(0, 0, -360.0f * 12), 7f, RotateMode.FastBeyond360);
        var correction = 30;
        // Each slot is 30 degrees. The end angle is three full turns back plus 30 degrees for each
        // slot short of twelve; for example, HitIndex 4 gives -1080 - 240 = -1320.
        var endvalue = -360.0f * 3 - correction * (12 - wheelresult.HitIndex);
        // The replacement tween starts from the popup's own z rotation and runs to endvalue over
        // the 7 s duration.
        tween.ChangeEndValue(new Vector3(0, 0, endvalue), transform.rotation.eulerAngles.z, false)
            .OnComplete(() =>
            {
                WheelAnimator("hit");
                // Two seconds after the hit the coin reward spreads from the parent. Three seconds
                // later UIManager's sound flag is turned off and the popup closes.
                Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(_ =>
                {
                    Profile.instance.UpdateCoinAnimation(wheelresult.TotalCoin, Profile.AniType.SPREAD, parentObj.transform);
                    Observable.Timer(TimeSpan.FromSeconds(3)).Subscribe(__ => {
                        Singleton<UIManager>.a.IsSound = false;
                        Close();
                    });
                });
            });
    }
    void WheelAnimator(string ani)
    {
        WheelAni.Play(ani, 0, 0);
    }

    void OnClick_BtnCollect()
    {
        StopCoroutine(countseconds(autospinsecond));
        OnSpin();
    }
}
