/*
 * A history list popup that stores the topics in the shared UserInfoManager list and sizes the
 * infinite scroll view to the list's count.
 */
using UnityEngine;

using PRIVORA.Data;

public class UIPopup_ViewHistory : UIPopup
{
    
    [SerializeField] private RenbeVik.InfinityScrollView.InfinityScrollView _scroll;

    public void SetUp(QnATopic[] list_)
    {
        // A null list clears the existing shared list; otherwise the shared list is replaced with
        // a new copy of the array.
        if (null == list_ && null != UserInfoManager.instance.QnATopicList)
        {
            UserInfoManager.instance.QnATopicList.Clear();
        }

        else if (null != list_)
        {
            UserInfoManager.instance.QnATopicList = new System.Collections.Generic.List<QnATopic>(list_);
        }
        
        UpdateScroll();
    }

    // 新增內容到list後呼叫
    public void UpdateScroll()
    {
        _scroll.Init(UserInfoManager.instance.QnATopicList.GetCount());
    }

    public void OnClick_BtnClose()
    {
        UIManager.instance.ClosePopup();
    }
}
