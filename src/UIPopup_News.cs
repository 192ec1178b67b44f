/*
 * Shows the event popup list from UserInfoManager as a carousel of up to five picture pages, with
 * page dots. Awake hides the pictures and dots, and turns off paging when there are fewer than two
 * entries. Init starts SetUp, which sets up the scroller, marks the current entry's news alarm as
 * seen and loads each picture from the image cache in turn. Page changes from swipes or the arrow
 * buttons go through UpdatePageCount, which moves the highlighted dot and confirms that page's
 * alarm. Tapping a picture acts on the entry's Type.
 */
using static PRIVORA.Data.EventPopupData;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIPopup_News : UIPopup
{   
    [SerializeField]
    private RawImage[] imgPicture;
    [SerializeField]
    private Image imgEmpty;

    [SerializeField]
    private Image[] ImgPageCount;
    [SerializeField]
    private Button[] btnPage;

    [SerializeField]
    private ScrollRectSnap scroll;
    [SerializeField]
    private RectTransform rectContent;

    /// <summary>
    /// Zero-based index of the page on screen, while scroll.CurScreen counts from one.
    /// </summary>
    private int curScreen;

    protected override void Awake(){
        base.Awake();
        bool empty = true;
        if(!UserInfoManager.instance.EventPopupList.IsNullOrEmpty())
        {   
            // Here "empty" means one entry or none. Either way there is nothing to page through,
            // so the page buttons are hidden and scrolling is disabled.
            empty = UserInfoManager.instance.EventPopupList.Count == 1;
            imgEmpty.Hide();
        }
        else
        {
            imgEmpty.Show();
        }
        
        // Five is the number of picture and dot slots. SetUp shows only as many as the scroller
        // reports screens.
        for(int i=0; i< 5; i++){
            imgPicture[i].Hide();
            ImgPageCount[i].Hide();
            
            if(empty && i < btnPage.Length)
            {
                btnPage[i].Hide();
            }
        }
        
        scroll.enabled = !empty;
    }
    
    public override void Init(params object[] args_){
        base.Init(args_);

        // With no entries, the empty image from Awake stays up and nothing is loaded.
        if (UserInfoManager.instance.EventPopupList.IsNullOrEmpty())
        {
            return;
        }

        StartCoroutine(SetUp());
    }

    public override void Destroy()
    {
        // Alarm settings are refreshed on teardown because viewing pages confirms news alarms.
        GameManager.instance.UpdateAlarmSetting();
        base.Destroy();
    }

    private IEnumerator SetUp()
    {
        // The callback runs on scroll changes but skips UpdatePageCount when the page has not
        // changed.
        scroll.Init(UserInfoManager.instance.EventPopupList.Count,() =>
        {
            if(scroll.CurScreen-1 != curScreen)
            {
                UpdatePageCount();
            }
        });

        for (int i=0; i<5; ++i)
        {
            imgPicture[i].SetActive( i < scroll.screens );
            ImgPageCount[i].SetActive( i < scroll.screens );
            ImgPageCount[i].color = (i != curScreen) ? new Color(0f, 0f, 0f, 120f) : new Color(255f, 255f, 255f, 255f);
        }

        // The first page counts as seen at once. Later pages are confirmed in UpdatePageCount.
        UserInfoManager.instance.ConfirmNewsAlarmCount(UserInfoManager.instance.EventPopupList[curScreen].Id);
        rectContent.anchoredPosition3D = Vector3.zero;
        
        bool bDone = false;
        // Images load one after another. The coroutine yields each frame until the cache callback
        // sets bDone, so i does not advance before the callback has filled imgPicture[i].
        for(int i = 0; i < UserInfoManager.instance.EventPopupList.Count; i++)
        {
            bDone = false;

            // The cache path is the entry's ImageUrl with a fixed address prefix removed, placed
            // under SlotImage/.
            string path = "SlotImage/" + UserInfoManager.instance.EventPopupList[i].ImageUrl.Replace("https://images.example/slotimages/", string.Empty);
            Singleton<ImageCache>.instance.GetResources(path, (Texture2D tex) =>
            {
                imgPicture[i].texture = tex;
                bDone = true;
            });

            while (!bDone)
            {
                yield return null;
            }
        }
    }

    private void UpdatePageCount()
    {   
        // Converts the scroller's one-based page to zero-based and recolors the dots so the
        // current one stands out.
        curScreen = scroll.CurScreen - 1;
        for (int i = 0; i < imgPicture.Length; ++i)
        {
            ImgPageCount[i].color = (i != curScreen) ? new Color(0f, 0f, 0f, 120f) : new Color(255f, 255f, 255f, 255f);
        }
        UserInfoManager.instance.ConfirmNewsAlarmCount(UserInfoManager.instance.EventPopupList[curScreen].Id);
    }
    
    /// <summary>
    /// An index past the end of the list is ignored.
    /// </summary>
    public void OnClick_BtnPicture(int idx)
    {
        if( idx >= UserInfoManager.instance.EventPopupList.Count ) return;
        PRIVORA.Data.EventPopupData news = UserInfoManager.instance.EventPopupList[idx];
        switch((EVENT_POPUP_TYPE)news.Type){
            case EVENT_POPUP_TYPE.NOTICE:
                NetworkManager.Log(PRIVORA.Data.ActionLog.CATEGORY.LOBBY, PRIVORA.Data.ActionLog.ACTION.NEWS_CLICK, "NOTICE");
                Close();
            break;
            case EVENT_POPUP_TYPE.COIN_SHOP:
                NetworkManager.Log(PRIVORA.Data.ActionLog.CATEGORY.LOBBY, PRIVORA.Data.ActionLog.ACTION.NEWS_CLICK, "COIN_SHOP");
                GameManager.instance.ShowBuyDialog();
            break;
            case EVENT_POPUP_TYPE.GOOGLE_PAYMENT_PAGE:
                NetworkManager.Log(PRIVORA.Data.ActionLog.CATEGORY.LOBBY, PRIVORA.Data.ActionLog.ACTION.NEWS_CLICK, "GOOGLE_PAYMENT_PAGE=" + news.Data);
                string ProductName = news.Data;
                // news.Data carries the product name. On success the coin display animates to
                // Response.NewCoin and the sale button is updated by item type. The error callback
                // does nothing.
                InAppPurchaseManager.instance.Buy(ProductName, delegate (PRIVORA.Data.PurchaseResponse Response)
                {
                    Profile.instance.UpdateCoinAnimation(Response.NewCoin, Profile.AniType.SPREAD, transform.parent);
                    switch (InAppPurchaseManager.instance.GetItemType(ProductName))
                    {
                        case InAppPurchaseManager.ItemType.BUY:
                            break;
                        case InAppPurchaseManager.ItemType.FIRST:
                            Profile.instance.SetSaleButtonVisible(false);
                            NetworkManager.instance.UpdateFirstBuyViewCount(delegate () { });
                            break;
                        case InAppPurchaseManager.ItemType.ORB:
                            Profile.instance.SetSaleButtonVisible(UserInfoManager.instance.HasSale());
                            break;
                    }
                },delegate (string ErrorMsg){ });
            break;
            case EVENT_POPUP_TYPE.GAME_SLOT:
                NetworkManager.Log(PRIVORA.Data.ActionLog.CATEGORY.LOBBY, PRIVORA.Data.ActionLog.ACTION.NEWS_CLICK, "GAME_SLOT=" + news.Data);
                
                // The popup closes first, and the jump to a slot happens only while the game is in
                // the lobby.
                Close();

                if (GameManager.instance.CurrentState == GameManager.GameState.LOBBY)
                {
                    int slotIndex = 0;
                    bool findSlot = false;
                    // news.Data is a zero-based slot index, while slot ids start at one, so Data
                    // "4" looks for Id 5.
                    if (int.TryParse(news.Data, out slotIndex))
                    {
                        for (int i = 0; i < UserInfoManager.instance.SlotInfoList.Count; i++)
                        {
                            if (slotIndex + 1 == UserInfoManager.instance.SlotInfoList[i].Id)
                            {   
                                int position = SlotInfoData.instance.GetPositionByID(slotIndex + 1);
                                LobbyLogic.instance.CenterThumbnail(position);

                                PRIVORA.Data.SlotInfo slotInfo = null;
                                // If several thumbnails match, the last one's info is used. If
                                // none match, slotInfo stays null.
                                for (int j = 0; j < LobbyLogic.instance.Thumbnails.Count; j++)
                                {
                                    if (LobbyLogic.instance.Thumbnails[j].Index == slotIndex + 1)
                                    {
                                        slotInfo = LobbyLogic.instance.Thumbnails[j].GetInfo;
                                    }
                                }
                                
                                UIManager.instance.OpenPopup<UIPopup_Slotbetting>(slotInfo, 0);

                                // SlotAssetDownload is called only for slots that GetSlotEmbeded
                                // reports as not embedded, after the betting popup is opened.
                                if (!SlotInfoData.instance.GetSlotEmbeded(slotIndex + 1))
                                {
                                    AssetBundleManager.instance.SlotAssetDownload(slotIndex + 1);
                                }
                                findSlot = true;
                                break;
                            }
                        }
                    }

                    // An unparsable index, or an id not found in SlotInfoList, opens the
                    // update-version popup instead.
                    if(!findSlot)
                    {
                        UIManager.instance.OpenPopup<UIPopup_UpdateVersion>();
                    }
                }
            break;
            case EVENT_POPUP_TYPE.FACEBOOK_LOGIN:
                NetworkManager.Log(PRIVORA.Data.ActionLog.CATEGORY.LOBBY, PRIVORA.Data.ActionLog.ACTION.NEWS_CLICK, "FACEBOOK_LOGIN");
                Social.instance.OnFacebook();
            break;
            case EVENT_POPUP_TYPE.APP_UPDATE:
                NetworkManager.Log(PRIVORA.Data.ActionLog.CATEGORY.LOBBY, PRIVORA.Data.ActionLog.ACTION.NEWS_CLICK, "APP_UPDATE");
                // update popup
                UIManager.instance.OpenPopup<UIPopup_UpdateVersion>(); 
            break;
            // Only logs the click.
            case EVENT_POPUP_TYPE.WEB_VIEW:
                NetworkManager.Log(PRIVORA.Data.ActionLog.CATEGORY.LOBBY, PRIVORA.Data.ActionLog.ACTION.NEWS_CLICK, "WEB_VIEW");

                break;
        }
    }

    public void OnClick_BtnLeft(){
        // Clicks are ignored while scroll.LerpH is set. After a snap, UpdatePageCount syncs the
        // dots and the alarm.
        if (scroll.LerpH) return;
        scroll.SnapToPrevious();
        UpdatePageCount();
    }

    public void OnClick_BtnRight(){
        if (scroll.LerpH) return;
        scroll.SnapToNext();
        UpdatePageCount();
    }
    
    public void OnClick_BtnClose(){
        Close();
    }
}
