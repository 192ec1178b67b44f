using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the lobby and slot menus: their buttons' alarm badges, each a group shown with a count.
/// </summary>
public class UIPopup_SideMenu : UIPopup
{
    protected struct AlarmInfo
    {
        public Transform group;
        public Text count;
    }

    protected AlarmInfo[] _alarmInfo;

    protected override void Awake()
    {
        base.Awake();
        _alarmInfo = new AlarmInfo[1];
    }
}
