/*
 * Shows another player's profile in one slot-game seat, and an invite prompt when the seat is
 * empty. Awake creates the shared profile widget under the "profile" child and hides it.
 * UpdateProfile records the seat id at once, then fetches a fresh profile over the network and
 * fills and shows the widget only when that callback returns. Empty, or a null profile, hides the
 * widget and resets the id to -1, which GetID reports, and OnClicked acts only in that empty
 * state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using PRIVORA.Data;
using PRIVORA.Protocol;

public class InSlotPlayer : HideDesolve
{
    private UICommon_Profile _commonProifle;
    private PlayerProfile playerProfile = null;
    private int Id = -1;

    /// <summary>
    /// Changes only the alpha of an Image and a Text on this object itself, keeping their RGB;
    /// children are not touched.
    /// </summary>
    private void ChangeAlpha(GameObject obj, float alpha)
    {
        Image ImageObj = obj.GetComponent<Image>();
        if (ImageObj != null)
        {
            Color color = ImageObj.color;
            color.a = alpha;
            ImageObj.color = color;
        }
        Text TextObj = obj.GetComponent<Text>();
        if (TextObj != null)
        {
            Color color = TextObj.color;
            color.a = alpha;
            TextObj.color = color;
        }
    }

    protected override void SetAlpha(float alpha)
    {
    }

    private void Awake()
    {
        var Profile = Resources.Load<UICommon_Profile>("UI/Prefab/Common/UICommon_Profile");
        if (null != Profile)
        {
            Transform profileTm = transform.Find<Transform>("profile");
            _commonProifle = Singleton<UIManager>.instance.CreateObject<UICommon_Profile>(Profile, profileTm);
            _commonProifle.Hide();
        }
    }
    public void Empty()
    {
        _commonProifle.transform.Hide();
        Id = -1;
        playerProfile = null;
    }

    public void UpdateProfile(PlayerProfile playerProfile)
    {
        this.playerProfile = playerProfile;
        if (playerProfile == null)
        {
            Id = -1;
            _commonProifle.transform.Hide();
        }
        else
        {
            Id = playerProfile.Id;
            NetworkManager.instance.GetPlayerProfile(playerProfile.Id, (PlayerProfile newPlayerProfile) =>
            {
                _commonProifle.SetUp(newPlayerProfile, UserInfoManager.PictureSize.SlotGame, CommonProfileVisitType.InSlotPlayer);
                _commonProifle.transform.Show();
            });
        }
    }

    /// <summary>
    /// Abbreviates coin counts: values below one million keep grouped digits, and larger values are
    /// scaled to two decimals with a suffix, so 2,500,000 gives 2.50M and 3,000,000,000 gives
    /// 3.00B.
    /// </summary>
    static string CoinToString(long coin)
    {
        if (coin < 1000000)
        {
            //1M 이하
            return coin.ToString("N0");
        }
        else if (coin < 1000000000)
        {
            //1B 이하
            double fc = (float)coin / 1000000;
            return fc.ToString("0.00M");
        }
        else if (coin < 1000000000000)
        {
            //1T 이하
            double fc = (float)coin / 1000000000;
            return fc.ToString("0.00B");
        }
        else
        {
            //1T 이상
            double fc = (float)coin / 1000000000000;
            return fc.ToString("0.00T");
        }
    }

    public void OnClicked()
    {
        if (playerProfile != null) { }
        else
        {
            Singleton<UIManager>.instance.OpenPopup<UIPopup_InviteFriend>();
        }
    }

    public int GetID()
    {
        return Id;
    }

    public void StartFriendBtnAni(ProfileFriendBtnAniType type_, DateTime? time_ = null)
    {
        _commonProifle.StartFriendBtnAni(type_, time_);
    }
}
