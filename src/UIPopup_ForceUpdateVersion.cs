using PRIVORA.Data;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPopup_ForceUpdateVersion : UIPopup
{
    private Action _action;
    protected override void Awake()
    {
        base.Awake();

        transform.Find("Dialog/Btn_Update").GetComponent<Button>().AddEvent(OnClick_BtnUpdate);
    }

    private void OnClick_BtnUpdate()
    {
#if (UNITY_ANDROID)
        Application.OpenURL("market://details?id=com.cyrotec.doublefortunecasino");
#elif (UNITY_IOS)
        Application.OpenURL("itms://itunes.apple.com/app/idAPP_STORE_ID");
#else
        Application.OpenURL("market://details?id=com.cyrotec.doublefortunecasino");
#endif
    }
}
