using UnityEngine;

public class UIPopup_Rateus : UIPopup {

    public void OnRateNew() {
        NetworkManager.instance.DidRateUs();
#if UNITY_ANDROID
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.casino&reviewId=0");
#elif UNITY_IOS
        Application.OpenURL("https://itunes.apple.com/app/example-casino/id0000000000?mt=8");
#endif
        Close();
    }

    public void OnRemind() {
        Close();
    }
}
