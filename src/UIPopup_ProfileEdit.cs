/*
 * Lets the player edit nickname, age, country and gender, and previews the changes in an embedded
 * profile card. Awake finds the widgets and creates the profile card prefab inside the dialog.
 * Init then rebuilds both dropdown option lists and loads the current values from
 * UserInfoManager.Profile. Most event handlers only log an action and play a button sound, but
 * name edits are copied into the card as they are typed. ClosePopup writes the fields back into
 * the shared profile, refreshes the profile popup if it is open, closes, and sends the serialized
 * profile to the server.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using PRIVORA.Data;
using I2.Loc;



public class UIPopup_ProfileEdit : UIPopup {
    /// <summary>
    /// Text of the third gender option, added after the two localized entries; it is a literal and
    /// is not localized.
    /// </summary>
    private const string CUSTOM_GENDER_NAME = "Custom";

    private InputField _inputAge;
    private InputField _inputName;
    private Transform  _tmSelectGender;

    private Dropdown _dropCountry;
    private Dropdown _dropGender;

    /// <summary>
    /// Hidden in Awake, and hidden again after SetCustomGender uses its text.
    /// </summary>
    private InputField _inputGender;

    private UICommon_Profile _commonProfile;

    /// <summary>
    /// Guard read by SelectGender. It is false while UpdateUI fills the dropdowns and assigns their
    /// values, so selection callbacks fired during setup are ignored.
    /// </summary>
    private bool _isSelectGender;
    /// <summary>
    /// Kept as fields because SetCustomGender edits genderList and adds it to the dropdown again.
    /// </summary>
    private List<UnityEngine.UI.Dropdown.OptionData> countryList = new List<UnityEngine.UI.Dropdown.OptionData>();
    private List<UnityEngine.UI.Dropdown.OptionData> genderList = new List<UnityEngine.UI.Dropdown.OptionData>();


    protected override void Awake() {
        base.Awake();

        _inputAge = transform.Find<InputField>("Dialog/InputAge");
        _inputName = transform.Find<InputField>("Dialog/InputName");
        _tmSelectGender = transform.Find<Transform>("Dialog/Gender/Dropdown");

        _dropCountry = transform.Find<Dropdown>("Dialog/Country/Dropdown");
        _dropGender = transform.Find<Dropdown>("Dialog/Gender/Dropdown");

        _inputGender = transform.Find<InputField>("Dialog/Gender/InputGender");
        _inputGender.Hide();

        // SetPicture, UpdateUI and OnInputNameChanged call _commonProfile directly, so they rely
        // on this load succeeding.
        UICommon_Profile goProfileTemp = Resources.Load<UICommon_Profile>("UI/Prefab/Common/UICommon_Profile");

        if (null != goProfileTemp) {
            Transform parent = transform.Find("Dialog/Profile/Profile").transform;


            _commonProfile = UIManager.instance.CreateObject(goProfileTemp, parent);

        }
    }

    public override void Init(params object[] args_) {
        base.Init(args_);
        SetUp();
    }

    /// <summary>
    /// Called by the picture selection popup once the new texture is loaded; the cast yields null
    /// for textures that are not Texture2D.
    /// </summary>
    public void SetPicture(Texture texture) {
        _commonProfile.UpdateUserIcon(texture as Texture2D);
    }

    private void SetUp() {
        UpdateUI();
    }

    /// <summary>
    /// Options are built before the value assignments below, because a Dropdown value is an index
    /// into its options.
    /// </summary>
    private void UpdateUI() {


        _isSelectGender = false;
        CountrySetting();
        GenderSetting();




        _tmSelectGender.Show();


        _commonProfile.SetUp(UserInfoManager.Profile, UserInfoManager.PictureSize.ProfileDialog, global::CommonProfileVisitType.PopupProfileEdit);
        _inputName.text = UserInfoManager.Profile.Nickname;
        _inputAge.text = UserInfoManager.Profile.Age.ToString();
        // Gender and country are stored as option indices: gender 0 is female, 1 male and 2 the
        // custom entry; country 0 is the prompt entry.
        _dropGender.value = UserInfoManager.Profile.Gender;
        _dropCountry.value = UserInfoManager.Profile.Country;

        _isSelectGender = true;
    }

    /// <summary>
    /// Builds 202 options: index 0 is the prompt, and index n from 1 to 201 is CountryCode n, so
    /// the dropdown value equals the country code.
    /// </summary>
    private void CountrySetting() {

        countryList.Clear();
        _dropCountry.ClearOptions();
        countryList.Add(new UnityEngine.UI.Dropdown.OptionData("Select your country..."));

        for (int nationality = 1; nationality <= 201; nationality++)
        {
            string countryName = GlobalResource.GetCountryName((CountryCode)nationality);
            Sprite imgCountry = GlobalResource.GetImgCountry(nationality);

            countryList.Add(new Dropdown.OptionData(countryName, imgCountry));
        }

        _dropCountry.AddOptions(countryList);

    }
    private void GenderSetting()
    {

        // genderList is cleared here, like countryList, so each UpdateUI call rebuilds the
        // three entries before they are added to the dropdown.
        genderList.Clear();
        _dropGender.ClearOptions();
        genderList.Add(new UnityEngine.UI.Dropdown.OptionData(ScriptLocalization.Get("FEMALE")));
        genderList.Add(new UnityEngine.UI.Dropdown.OptionData(ScriptLocalization.Get("MALE")));

        // 사용자 정의 추가
        genderList.Add(new UnityEngine.UI.Dropdown.OptionData(CUSTOM_GENDER_NAME));

        _dropGender.AddOptions(genderList);
    }

    private void PlayBtnAudio() {
        Sound.Play("Meta_se_button_1");
    }

    #region Event
    public void OnInputNameClicked() {
        
        NetworkManager.Log(ActionLog.CATEGORY.EDIT_PROFILE, 
            ActionLog.ACTION.EDIT_PROFILE_NAME);
        _inputName.Select();
        PlayBtnAudio();
    }

    /// <summary>
    /// Live preview: every text change is pushed to the card's name.
    /// </summary>
    public void OnInputNameChanged() {
        _commonProfile.UpdateUserName(_inputName.text);
    }

    public void OnInputNameEditEnd() {
        NetworkManager.Log(ActionLog.CATEGORY.EDIT_PROFILE,
            ActionLog.ACTION.EDIT_PROFILE_NAME_INPUT, _inputName.text);
    }

    public void OnCountryClicked() {
        NetworkManager.Log(ActionLog.CATEGORY.EDIT_PROFILE, ActionLog.ACTION.EDIT_PROFILE_COUNTRY);
        PlayBtnAudio();
    }

    /// <summary>
    /// Value 0 is the prompt entry, so the card is updated only for a real country, although the
    /// log still records 0.
    /// </summary>
    public void OnCountrySelected()
    {
        NetworkManager.Log(ActionLog.CATEGORY.SELECT_BOX, ActionLog.ACTION.SELECT_BOX_COUNTRY_SELECTED, _dropCountry.value.ToString());
            if (_dropCountry.value > 0)
        _commonProfile.UpdateCountry(_dropCountry.value);
    }

    public void OnInputAgeClicked() {
        NetworkManager.Log(ActionLog.CATEGORY.EDIT_PROFILE, ActionLog.ACTION.EDIT_PROFILE_AGE);
        _inputAge.Select();
        PlayBtnAudio();
    }

    public void OnInputAgeEditEnd() {
        NetworkManager.Log(ActionLog.CATEGORY.EDIT_PROFILE,
            ActionLog.ACTION.EDIT_PROFILE_AGE_INPUT, _inputAge.text);
    }

    public void OnGenderClicked() {
        NetworkManager.Log(ActionLog.CATEGORY.EDIT_PROFILE, ActionLog.ACTION.EDIT_PROFILE_GENDER);
        PlayBtnAudio();
    }

    public void OnGenderSelected()
    {
        NetworkManager.Log(ActionLog.CATEGORY.SELECT_BOX, ActionLog.ACTION.SELECT_BOX_GENDER_SELECTED, _dropGender.value.ToString());

      
    }
    #endregion

    /// <summary>
    /// Returns at once while UpdateUI is filling the dropdown; otherwise it reads the selected
    /// option's text after checking the index is within the option list.
    /// </summary>
    public void SelectGender() {
        if (!_isSelectGender) {
            return;
        }
        // CUSTOM_GENDER이 추가되었을 대 해당 타입인지 확인하기 위한 기능
        int dropValue = _dropGender.value;
        if (dropValue < _dropGender.options.Count) {
            string selectText = _dropGender.options[dropValue].text;
        }

    }

    /// <summary>
    /// Replaces the last gender option with the typed text and rebuilds the dropdown. Because the
    /// last entry is replaced each time, repeated calls keep the list at three entries. Empty input
    /// changes nothing and leaves the field visible.
    /// </summary>
    public void SetCustomGender() {
        if (string.IsNullOrEmpty(_inputGender.text)) {
            return;
        }

        _dropGender.ClearOptions();
        genderList.Remove(genderList[genderList.Count - 1]);
        genderList.Add(new Dropdown.OptionData(_inputGender.text));
        _dropGender.AddOptions(genderList);

        _inputGender.text = string.Empty;
        _inputGender.Hide();
    }

    public override void OnBackKeyEvent() {
        ClosePopup();
    }

    /// <summary>
    /// Writes the edits into the shared UserProfile object before notifying the game, the profile
    /// popup and the server.
    /// </summary>
    public void ClosePopup() {
        UserProfile profile = UserInfoManager.Profile;

        int age;
        // Empty, non-numeric or overflowing text keeps the stored age; for example "abc" or
        // "99999999999" leaves an age of 30 at 30.
        if (Int32.TryParse(_inputAge.text, out age) == false) {
            age = profile.Age;
        }

        string nickname = _inputName.text;
        int country = _dropCountry.value;
        int gender  = _dropGender.value;
        // Read back unchanged, so the serialized profile carries the current picture.
        int picture = UserInfoManager.Profile.Picture;

        profile.Nickname = nickname;
        profile.Country = country;
        profile.Age = age;
        profile.Gender = gender;
        profile.Picture = picture;

        GameManager.instance.UpdateProfile();

        // The profile popup may not be open, hence the null check.
        UIPopup_Profile popup = UIManager.instance.GetPopupInst<UIPopup_Profile>();
        if (null != popup) {
            popup.Refresh(gender, age, country);
        }

        // Serialized after every field is assigned, so the payload matches local state; the server
        // call's completion callback does nothing.
        string serialized = JsonUtil.Serialize(profile);
  
        Close();
        NetworkManager.instance.UpdateProfile(serialized, () => { });
    }

    /// <summary>
    /// The picture selection popup reports its choice back through SetPicture.
    /// </summary>
    public void OpenSelectPictureDialog() {
        NetworkManager.Log(ActionLog.CATEGORY.EDIT_PROFILE, ActionLog.ACTION.EDIT_PROFILE_PICTURE);
        UIManager.instance.OpenPopup<UIPopup_ProfileSelectPicture>();
    }
}
