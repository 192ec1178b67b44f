/*
 * Drives the piggy bank panel. UpdateInitStatus stores the given piggy in UserInfoManager and
 * derives a fill ratio from its balance; SetGuage then moves the bar and the percentage text and
 * picks the animation. oldPercent carries the last shown ratio between calls, so each update
 * animates from where the previous one ended.
 */
using UnityEngine;
using UnityEngine.UI;
using PRIVORA.Data;

public class PiggybankState : MonoBehaviour
{
    [SerializeField]
    Image Piggy = default;

    [SerializeField]
    Sprite[] piggyimg = default;

    [SerializeField]
    Text GuageText = default;
    
    [SerializeField]
    Image GuageBar = default;
    
    Animator piggyani;

    float oldPercent = 0;
    float newPercent = 0;

    public enum StatusType
    {
        EMPTY,
        MIDDLE,
        FULL,
    }

    private StatusType _Status;

    public StatusType Status
    {
        get
        {
            return _Status;
        }
        set
        {
            switch (value)
            {
                case StatusType.EMPTY:
                    _Status = StatusType.EMPTY;
                    break;

                case StatusType.MIDDLE:
                    _Status = StatusType.MIDDLE;
                    break;

                case StatusType.FULL:
                    _Status = StatusType.FULL;
                    break;
            }
        }
    }

    /// <summary>
    /// v is a fill ratio from 0 to 1, applied directly to the bar.
    /// </summary>
    void SetGuageAmount(float v)
    {
        GuageBar.fillAmount = v;

        Vector3 position = Vector3.zero;
        position.x += Mathf.Lerp(-GuageBar.rectTransform.sizeDelta.x, GuageBar.rectTransform.sizeDelta.x, v) / 2;
    }

    private void SetGuageText()
    {
        // Rising or unchanged values count the text up over two seconds; for example, 0.25 to 0.4
        // counts from 25 to 40. A drop stops any running count and writes the new value at once.
        if (newPercent - oldPercent >= 0)
        {
            GuageText.gameObject.AddTween(new TweenText((long)(oldPercent * 100), (long)(newPercent * 100), 2, n => "+" + Util.ToNumber(n) + "%"));
        }
        else
        {
            GuageText.gameObject.KillTween();

            GuageText.text = string.Format("+{0} %", (newPercent * 100).ToString());
        }
    }

    private void SetGuage(bool ani)
    {
        // Only an increase with ani set plays "charge" and tweens the bar; otherwise the bar jumps
        // and the full or idle state plays.
        if (ani && newPercent - oldPercent > 0)
        {
            AniChange("charge");

            DG.Tweening.DOTween.To(var =>
            {
                SetGuageAmount(var);

            }, oldPercent, newPercent, 2);
        }
        else
        {
            SetGuageAmount(newPercent);

            PiggyAni();
        }

        SetGuageText();

        oldPercent = newPercent;
    }

    public void UpdateInitStatus(UserPiggyBank piggy, bool ani = false)
    {
        if (piggy == null)
        {
            return;
        }

        UserInfoManager.instance.userPiggy = piggy;

        if (piggy.Balance == 0)
        {
            Status = StatusType.EMPTY;
            newPercent = 0;
        }
        else if (piggy.EndGauge <= piggy.Balance)
        {
            // Once Balance reaches EndGauge the ratio is forced to 1, whatever BonusPercent holds.
            Status = StatusType.FULL;
            newPercent = 1;
        }
        else
        {
            Status = StatusType.MIDDLE;
            newPercent = piggy.BonusPercent;
        }

        SetGuage(ani);

        // piggy.Type picks the sprite, so it must be a valid index into piggyimg.
        Piggy.sprite = piggyimg[piggy.Type];
        
    }

    public void PiggyAni()
    {
        if (Status == StatusType.FULL)
        {
            AniChange("full");
        }
        else
        {
            AniChange("idle");
        }
    }
    
    /// <summary>
    /// Restarts the named state from its beginning on layer 0; piggyani is assigned in Start, so
    /// this needs Start to have run.
    /// </summary>
    void AniChange(string str)
    {
        piggyani.Play(str, 0, 0);
    }

    void Start()
    {
        // The serialized image is replaced by the "piggyimg" child before the first update.
        Piggy = transform.Find<Image>("piggyimg");
        piggyani = transform.GetComponent<Animator>();
        
        UpdateInitStatus(UserInfoManager.Piggy);
    }
}
