using System.Collections;
using PRIVORA.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A slot's tile in the lobby strip: its picture in the current language, the download state of
/// its asset bundle, and the button that opens the bet choice for the slot.
/// </summary>
public class SlotThumbnail : MonoBehaviour
{
    private const string PREFAB_PATH = "meta/Prefab/SlotThumbnail";
    private const string IMAGE_PATH = "SlotImage/Thumbnail/";

    public Button ImageButton;
    /// <summary>
    /// Parent of the lobby's progressive jackpot counter for this slot.
    /// </summary>
    public Transform Progressive;
    public GameObject Download;
    public Image DownloadProgress;

    /// <summary>
    /// Position in its room's strip.
    /// </summary>
    public int LobbyNumber;

    private SlotInfo _info;

    public SlotInfo GetInfo { get { return _info; } }

    /// <summary>
    /// The slot's Id.
    /// </summary>
    public int Index { get { return _info.Id; } }

    /// <summary>
    /// Places a thumbnail at position_ in parent_. The first page's pictures load at once, the
    /// others a frame later.
    /// </summary>
    public static SlotThumbnail Create(SlotInfo info_, Transform parent_, Vector2 position_, bool isFirstPage_)
    {
        SlotThumbnail thumbnail = Instantiate(Resources.Load<GameObject>(PREFAB_PATH), parent_, false).GetComponent<SlotThumbnail>();
        thumbnail.name = "SlotThumbnail" + info_.Id;
        thumbnail._info = info_;
        ((RectTransform)thumbnail.transform).anchoredPosition = position_;
        thumbnail.ImageButton.onClick.AddListener(thumbnail.OnClick);
        if (isFirstPage_)
        {
            thumbnail.OnLanguageUpdate();
        }
        else
        {
            thumbnail.StartCoroutine(thumbnail.LoadImageLater());
        }
        return thumbnail;
    }

    private IEnumerator LoadImageLater()
    {
        yield return null;
        OnLanguageUpdate();
    }

    /// <summary>
    /// Shows the picture named for the current language (English, Traditional or Simplified
    /// Chinese, as Const.CurrentLanguage orders them).
    /// </summary>
    public void OnLanguageUpdate()
    {
        string language = I2.Loc.LocalizationManager.CurrentLanguage;
        string name = language == Const.CurrentLanguage[1] ? _info.ThumbnailName_TW
                    : language == Const.CurrentLanguage[2] ? _info.ThumbnailName_CN
                    : _info.ThumbnailName_US;
        ImageButton.GetComponent<Image>().sprite = Resources.Load<Sprite>(IMAGE_PATH + name);
    }

    /// <summary>
    /// The download mark shows for a slot that is not built in and whose bundle is not cached yet.
    /// </summary>
    public void SetBundleState()
    {
        bool needDownload = !_info.IsEmbeded && !AssetBundleManager.instance.IsCachedAsset(_info.Id.ToString("slot000"), _info.BundleVersion);
        Download.SetActive(needDownload);
        DownloadProgress.fillAmount = 0f;
    }

    public void SetDownloadProgress(float progress_)
    {
        Download.SetActive(true);
        DownloadProgress.fillAmount = progress_;
    }

    /// <summary>
    /// A failed download keeps the mark, back at zero, so a tap tries again.
    /// </summary>
    public void DownloadDone(bool success_)
    {
        Download.SetActive(!success_);
        DownloadProgress.fillAmount = 0f;
    }

    /// <summary>
    /// Only an open slot answers. One not built in starts (or waits for) its download first;
    /// once present, the bet choice for the current room opens.
    /// </summary>
    private void OnClick()
    {
        if (_info.CurrentStatus != SlotInfo.Status.NORNAL)
        {
            return;
        }
        if (!_info.IsEmbeded && !AssetBundleManager.instance.SlotAssetDownload(_info.Id))
        {
            return;
        }

        Sound.Play("Meta_se_button_1");
        UIManager.instance.OpenPopup<UIPopup_Slotbetting>(_info, UserInfoManager.instance.IsHighLimit ? (int)LobbyRoom.High_Limit : (int)LobbyRoom.Normal);
    }
}
