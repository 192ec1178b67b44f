/*
 * Lobby side menu that adds a News entry. Awake binds the first alarm slot to the News badge, and
 * Init fills the badge with the news alarm count.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIPopup_LobbyMenu : UIPopup_SideMenu
{
    protected override void Awake()
    {
        base.Awake();
        _alarmInfo[0].group = transform.Find("Dialog/News/count");
        _alarmInfo[0].count = _alarmInfo[0].group.Find("number").GetComponent<Text>();
    }

    public override void Init(params object[] args_)
    {
        base.Init(args_);

        UpdateCount();
    }

    private void UpdateCount()
    {
        int count = UserInfoManager.instance.GetNewsAlarmCount();
        // With a count of zero, the badge is left in whatever state it already has.
        if (0 < count)
        {
            _alarmInfo[0].group.Show();
            _alarmInfo[0].count.text = count.ToString();
        }
    }

    public void OnClick_BtnNews()
    {
        Close();
        UIManager.instance.OpenPopup<UIPopup_News>();
    }
}
