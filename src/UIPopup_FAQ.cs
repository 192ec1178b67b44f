/*
 * Fetches the FAQ list when the popup opens, caches it in UserInfoManager and sizes the infinite
 * scroll from that cache. It also shows whether the player has a question history and unread
 * answers, and opens the history or question popups.
 */
using PRIVORA.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RenbeVik.InfinityScrollView;

public class UIPopup_FAQ : UIPopup
{
    [SerializeField] private Sprite _sprEnableBtn = default;
    [SerializeField] private Sprite _sprDisableBtn = default;
    [SerializeField] private Button _btnHistory = default;
    [SerializeField] private Transform _tmHistoryAlarm = default;
    [SerializeField] private InfinityScrollView _scroll = default;

    protected override void Awake()
    {
        base.Awake();

        _tmHistoryAlarm.Hide();
    }

    public override void Init(params object[] args_)
    {
        base.Init(args_);

        // The FAQ list is asked for as the popup opens, and shown when it comes.
        NetworkManager.instance.GetFAQList(SetUp);
    }

    public void SetUp(GetFAQListResponse data_)
    {
        // A null list from the server clears the cached list rather than replacing it, so the
        // scroll is rebuilt with no rows. A non-null list is copied into a new List.
        if (null == data_.FaqList && null != UserInfoManager.instance.FAQList)
        {
            UserInfoManager.instance.FAQList.Clear();
        }
        else if (null != data_.FaqList)
        {
            UserInfoManager.instance.FAQList = new List<FAQ>(data_.FaqList);
        }

        UpdateHistory(data_.IsHistory);
        UpdateScroll();
    }

    public void UpdateHistory(bool isHistory_)
    {
        // The alarm shows only while the unread count is above zero.
        _tmHistoryAlarm.SetActive(UserInfoManager.instance._qnaAlarmCount > 0 ? true : false);
        // The history button is enabled, with the matching sprite, only when the server reports a
        // history.
        _btnHistory.SetInteractable(isHistory_, _sprEnableBtn, _sprDisableBtn);
    }

    public void UpdateScroll()
    {
        _scroll.Init(UserInfoManager.instance.FAQList.GetCount());
    }

    public void OnClick_BtnHistory()
    {
        // The history popup opens first and is filled when the QnA list arrives. The loading flag
        // covers the wait.
        Singleton<UIManager>.a.OpenPopup<UIPopup_ViewHistory>();

        GameManager.IsNetworkLoading = true;
        NetworkManager.instance.GetQnAList((QnATopic[] QnATopicList) =>
        {
            Singleton<UIManager>.a.GetPopupInst<UIPopup_ViewHistory>().SetUp(QnATopicList);
            GameManager.IsNetworkLoading = false;
        });
    }

    public void OnClick_BtnQnA()
    {
        Singleton<UIManager>.a.OpenPopup<UIPopup_QnA>();
    }
}
