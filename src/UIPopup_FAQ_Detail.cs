/*
 * Builds the detail view for one FAQ passed as the first Init argument. It creates a question
 * item, with the category, and then an answer item from prefabs under the content layout, in that
 * order. An argument that is not an FAQ leaves the view empty.
 */
using PRIVORA.Data;
using UnityEngine;
using UnityEngine.UI;

public class UIPopup_FAQ_Detail : UIPopup
{
    [SerializeField] private VerticalLayoutGroup _layoutContent = default;

    public override void Init(params object[] args_)
    {
        base.Init(args_);

        FAQ FAQData = args_[0] as FAQ;
        if (null == FAQData) return;

        Item_FAQ_Detail_ItemQ itemQ = Singleton<UIManager>.a.CreateObject<Item_FAQ_Detail_ItemQ>("UI/Prefab/Item/Item_FAQ_Detail_ItemQ", _layoutContent.transform);
        if (null != itemQ)
        {
            itemQ.SetUp(FAQData.Category, GetMessage(FAQData, true));
        }

        Item_FAQ_Detail_ItemA itemA = Singleton<UIManager>.a.CreateObject<Item_FAQ_Detail_ItemA>("UI/Prefab/Item/Item_FAQ_Detail_ItemA", _layoutContent.transform);
        if (null != itemA)
        {
            itemA.SetUp(GetMessage(FAQData, false));
        }
    }

    /// <summary>
    /// Returns QuestionTEN for the question item and AnswerTEN for the answer item.
    /// </summary>
    private string GetMessage(FAQ FAQData_, bool isQuestion_)
    {
        if (isQuestion_)
        {
            return FAQData_.QuestionTEN;
        }

        return FAQData_.AnswerTEN;
    }

    public void OnClick_BtnClose()
    {
        Singleton<UIManager>.a.ClosePopup();
    }
}
