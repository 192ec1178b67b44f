using PRIVORA.Data;
using RenbeVik.InfinityScrollView;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the question history (UIPopup_ViewHistory): the question of its index in UserInfoManager.QnATopicList; a tap
/// opens the question with its answers (UIPopup_ViewHistory_Detail).
/// </summary>
public class Item_ViewHistory : InfinityBaseItem
{
    [SerializeField]
    private Text _txtText;

    private QnATopic _QnATopicData;

    public override void Reload(InfinityScrollView infinity, int _index)
    {
        base.Reload(infinity, _index);

        if (_index >= UserInfoManager.instance.QnATopicList.GetCount())
        {
            return;
        }

        _QnATopicData = UserInfoManager.instance.QnATopicList[_index];
        _txtText.text = _QnATopicData.QuestionMessage.Message;
    }

    public void OnClick_BtnItem()
    {
        UIManager.instance.OpenPopup<UIPopup_ViewHistory_Detail>(_QnATopicData);
    }
}
