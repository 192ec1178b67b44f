/*
 * Language picker with three choices, indexed 0 English, 1 Taiwan and 2 China, both for the marker
 * positions and for Const.CurrentLanguage. Each handler moves the selection marker onto its button
 * and switches the localization language. It then refreshes the sale text and the lobby thumbnails
 * and logs the choice. Init runs the matching handler for the current language.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopup_LocalSetting : UIPopup
{
    private GameObject m_selectObj = null;
    private Transform[] _arrSelectPos = new Transform[3];

    protected override void Awake()
    {
        base.Awake();

        // GameObject.Find searches the whole scene by path rather than below this popup's
        // transform.
        m_selectObj = GameObject.Find("Dialog/SelectLanguage");

        _arrSelectPos[0] = transform.Find("Dialog/English");
        _arrSelectPos[1] = transform.Find("Dialog/Taiwan");
        _arrSelectPos[2] = transform.Find("Dialog/China");

        Button HelpButton = transform.Find("Dialog/CloseButton").GetComponent<Button>();
        HelpButton.AddEvent(OnClick_BtnCollect);

        Button m_englishBtn = transform.Find("Dialog/English").GetComponent<Button>();
        m_englishBtn.AddEvent(OnClick_BtnEnglish);

        Button m_taiwanBtn = transform.Find("Dialog/Taiwan").GetComponent<Button>();
        m_taiwanBtn.AddEvent(OnClick_BtnTaiwan);

        Button m_chinaBtn = transform.Find("Dialog/China").GetComponent<Button>();
        m_chinaBtn.AddEvent(OnClick_BtnChina);
    }

    public override void Init(params object[] args_)
    {
        base.Init(args_);

        // Opening the popup goes through a click handler, so it also plays the button sound and
        // sends a language-select log. Any language other than the two Chinese names falls through
        // to English.
        switch (I2.Loc.LocalizationManager.CurrentLanguage)
        {
            case "Chinese (Simplified)":
                OnClick_BtnChina();
                break;
            case "Chinese (Traditional)":
                OnClick_BtnTaiwan();
                break;
            default:
                OnClick_BtnEnglish();
                break;
        }
    }

    private void OnClick_BtnCollect()
    {
        Close();
    }

    private void OnClick_BtnEnglish()
    {
        Sound.Play("Meta_se_button_1");

        m_selectObj.transform.localPosition = _arrSelectPos[0].localPosition;
        // This index must match the marker index above, or the marker and the active language
        // disagree.
        I2.Loc.LocalizationManager.CurrentLanguage = Const.CurrentLanguage[0];
        Profile.instance.ChangeSaleText();

        // The lobby thumbnail refresh is skipped when no LobbyLogic instance exists.
        if (null != LobbyLogic.instance)
        {
            LobbyLogic.instance.UpdateSlotThumbnailLanguage();
        }

        // The logged value is the language read back after the assignment.
        NetworkManager.Log(PRIVORA.Data.ActionLog.CATEGORY.LOCALIZATION, PRIVORA.Data.ActionLog.ACTION.LOCALIZATION_LANGUAGE_SELECT, I2.Loc.LocalizationManager.CurrentLanguage);
    }

    private void OnClick_BtnTaiwan()
    {
        Sound.Play("Meta_se_button_1");

        m_selectObj.transform.localPosition = _arrSelectPos[1].localPosition;
        I2.Loc.LocalizationManager.CurrentLanguage = Const.CurrentLanguage[1];
        Profile.instance.ChangeSaleText();

        if (null != LobbyLogic.instance)
        {
            LobbyLogic.instance.UpdateSlotThumbnailLanguage();
        }

        NetworkManager.Log(PRIVORA.Data.ActionLog.CATEGORY.LOCALIZATION, PRIVORA.Data.ActionLog.ACTION.LOCALIZATION_LANGUAGE_SELECT, I2.Loc.LocalizationManager.CurrentLanguage);
    }

    private void OnClick_BtnChina()
    {
        Sound.Play("Meta_se_button_1");

        m_selectObj.transform.localPosition = _arrSelectPos[2].localPosition;
        I2.Loc.LocalizationManager.CurrentLanguage = Const.CurrentLanguage[2];
        Profile.instance.ChangeSaleText();

        if (null != LobbyLogic.instance)
        {
            LobbyLogic.instance.UpdateSlotThumbnailLanguage();
        }

        NetworkManager.Log(PRIVORA.Data.ActionLog.CATEGORY.LOCALIZATION, PRIVORA.Data.ActionLog.ACTION.LOCALIZATION_LANGUAGE_SELECT, I2.Loc.LocalizationManager.CurrentLanguage);
    }
}
