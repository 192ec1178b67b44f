/*
 * Shows the player's experience bar, level, nickname and coin balance. Start caches the child UI
 * components by their paths, and UpdateProfile fills them from UserInfoManager, so UpdateProfile
 * needs Start to have run first.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 프로필 표시 위젯
/// </summary>
public class ProfileWidget : MonoBehaviour {

    private Slider Exp;
    private Text Level;
    private Text Nickname;
    private Text Coin;

    private void Start()
    {
        Exp = transform.Find("Exp").gameObject.GetComponent<Slider>();
        Level = transform.Find("Level/LevelText").gameObject.GetComponent<Text>();
        Nickname = transform.Find("Me/NameBg/Text").gameObject.GetComponent<Text>();
        Coin = transform.Find("MyCoin/MyCoinText").gameObject.GetComponent<Text>();
    }

    public void UpdateProfile()
    {
        long exp = UserInfoManager.Point.Exp;
        int level = UserInfoManager.Point.Level;
        long coin = UserInfoManager.Point.Coin;
        string nickname = UserInfoManager.Profile.Nickname;

        // Experience maps to the slider on a fixed scale of 10000, capped at 1. For example, 2500
        // gives 0.25, and 15000 gives 1.
        float expRatio = (float)exp / 10000;
        if (expRatio > 1)
            expRatio = 1;

        Exp.value = expRatio;               // visualize value
        Level.text = level.ToString();      // user level
        Nickname.text = nickname;
        Debug.LogFormat("ProfileWidget Coin:{0}", coin);
        // The "#,0" format adds group separators with no decimals. For example, 1234567 becomes
        // "1,234,567" under a culture that uses commas.
        Coin.text = coin.ToString("#,0");
    }
}
