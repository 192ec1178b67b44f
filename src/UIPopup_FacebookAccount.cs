/*
 * Compares the current account's level and coins with those of a previously linked Facebook
 * account, given in Init as a FacebookResponse and an id string. Keeping the current account, or
 * closing, logs out of Facebook. Choosing the previous account passes the formatted level text,
 * coin text and id to the confirm popup.
 */
using PRIVORA.Data;
using UnityEngine;
using UnityEngine.UI;

public class UIPopup_FacebookAccount : UIPopup
{
    public Text nowLevel;
    public Text nowCoin;
    public Text preLevel;
    public Text preCoin;

    private string FacebookId;

    protected override void Awake()
    {
        base.Awake();
    }

    public override void Init(params object[] obj)
    {
        // base.Init is given null rather than the arguments.
        base.Init(null);

        var _obj = obj[0] as FacebookResponse;
        // The custom format "Level #" writes the number after the literal, so 12 gives "Level 12";
        // 0 gives "Level " because # drops a zero.
        nowLevel.text = UserInfoManager.Point.Level.ToString("Level #");
        nowCoin.text = Util.ToNumber(UserInfoManager.Point.Coin);
        preLevel.text = _obj.FaceBookAccountLv.ToString("Level #");
        preCoin.text = Util.ToNumber(_obj.FaceBookAccountCoin);
        FacebookId = obj[1] as string;
    }

    public void OnClickCurrent()
    {
        Close();
        FacebookManager.instance.FBLogOut();
    }

    public void OnClickPrevious()
    {
        Close();
        Singleton<UIManager>.a.OpenPopup<UIPopup_FacebookConfirm>(preLevel.text, preCoin.text, FacebookId);
    }

    public void OnClickClose()
    {
        Close();
        FacebookManager.instance.FBLogOut();
    }
}
