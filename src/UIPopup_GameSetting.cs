/*
 * Settings popup for music and effect volume, push notifications, language and version. Init loads
 * the current values into the controls. The slider handlers write back to Sound and log the change
 * as a whole percentage. Push state is shown by two objects, one active and one inactive, and is
 * copied to NativeManager.ISPUSH.
 */
using PRIVORA.Data;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class UIPopup_GameSetting : UIPopup
{
    public Slider BGMSlider;
    public Slider SoundEffectSlider;
    [SerializeField]
    private Text versionValText;
    public GameObject btnVersion;

    [SerializeField]
    private Transform LocalTouch;
    [SerializeField]
    private Transform VersionTouch;
    [SerializeField]
    private Transform PushOn;
    [SerializeField]
    private Transform PushOff;


    /// <summary>
    /// Each flag stays false until its handler runs once. That first run is not logged, and every
    /// later one is.
    /// </summary>
    private bool isSoundVolumeSliderInitialized;
    private bool isMusicVolumeSliderInitialized;


    protected override void Awake()
    {
        base.Awake();

        versionValText.text = UserInfoManager.GetVersionString();

        transform.Find("Dialog/CloseButton").GetComponent<Button>().AddEvent(OnClick_BtnClose);
    }

    public override void Init(params object[] args_)
    {
        base.Init(args_);

        LocalTouch.Hide();
        VersionTouch.Hide();

        PushOn.SetActive(Singleton<NativeManager>.a.ISPUSH);
        PushOff.SetActive(!Singleton<NativeManager>.a.ISPUSH);

        BGMSlider.value = Sound.BgVolume;
        SoundEffectSlider.value = Sound.Volume;

        // The update button appears only when VersionUpdateStatus is above zero.
        if (UserInfoManager.instance.VersionUpdateStatus > 0)
        {
            btnVersion.SetActive(true);
        }
        else
        {
            btnVersion.SetActive(false);
        }
    }

    public void OnClick_BtnClose()
    {
        Close();
    }

    public void OnSoundEffectChanged()
    {
        // The slider value is truncated to a whole percent; for example 0.756 logs 75.
        int percent = (int)(SoundEffectSlider.value * 100);
        if (isSoundVolumeSliderInitialized)
        {
            NetworkManager.Log(ActionLog.CATEGORY.SETTING, ActionLog.ACTION.SETTING_SOUND_VOLUME_CHANGED, percent.ToString());
        }
        Sound.Volume = SoundEffectSlider.value;
        isSoundVolumeSliderInitialized = true;
    }

    public void OnBGMChanged()
    {
        int percent = (int)(BGMSlider.value * 100);
        if (isMusicVolumeSliderInitialized)
        {
            NetworkManager.Log(ActionLog.CATEGORY.SETTING, ActionLog.ACTION.SETTING_MUSIC_VOLUME_CHANGED, percent.ToString());
        }
        Sound.BgVolume = BGMSlider.value;
        isMusicVolumeSliderInitialized = true;
    }

    public void OnClick_BtnPush(bool isOn_)
    {
        // If isOn_ matches the current on-object state, the pair flips to the opposite; otherwise
        // it is set to isOn_. For example, with push shown on, isOn_ true turns it off.
        if (isOn_ == PushOn.gameObject.activeSelf)
        {
            PushOn.SetActive(!isOn_);
            PushOff.SetActive(isOn_);
        }
        else
        {
            PushOn.SetActive(isOn_);
            PushOff.SetActive(!isOn_);
        }

        // The click sound plays only when the new state differs from the stored ISPUSH.
        if (Singleton<NativeManager>.a.ISPUSH != PushOn.gameObject.activeSelf)
        {
            Sound.Play("Meta_se_button_1", false);
        }

        Singleton<NativeManager>.a.ISPUSH = PushOn.gameObject.activeSelf;
    }

    public void OnClick_BtnLocal(bool isUp_)
    {
        // A press (isUp_ false) shows the touch highlight. The release hides it, logs the action
        // and opens the language popup.
        LocalTouch.SetActive(!isUp_);
        if (isUp_)
        {
            NetworkManager.Log(ActionLog.CATEGORY.SETTING, ActionLog.ACTION.SETTING_LOCALIZATION, string.Empty);
            Singleton<UIManager>.a.OpenPopup<UIPopup_LocalSetting>();
        }
    }

    public void OnClick_BtnVersion(bool isUp_)
    {
        // A press shows the highlight. The release hides it, logs the action and plays the click
        // sound.
        VersionTouch.SetActive(!isUp_);
        if (isUp_)
        {
            NetworkManager.Log(ActionLog.CATEGORY.SETTING, ActionLog.ACTION.SETTING_VERSION, string.Empty);
            Sound.Play("Meta_se_button_1", false);
        }
    }

    public void OnClick_BtnVersionUpdate()
    {
        Singleton<UIManager>.a.OpenPopup<UIPopup_UpdateVersion>();
    }
}
