/*
 * Shows an existing QnA topic's answers and lets the user write a follow-up. Init takes the topic
 * from args_[0], sets the category label, creates one answer item per answer message, and scrolls
 * the content once layout is done. Typing a message creates or updates a question item as a
 * preview and scrolls again. Send posts the follow-up under the topic Id, clears all popups, and
 * reopens the FAQ popup when the confirmation is closed.
 */
using System;
using System.Collections;
using PRIVORA.Data;
using UnityEngine;
using UnityEngine.UI;

public class UIPopup_Reply : UIPopup {
    [SerializeField] private Sprite _sprEnableBtn;
    [SerializeField] private Sprite _sprDisableBtn;

    [SerializeField] private Button                 _btnSend;
    [SerializeField] private VerticalLayoutGroup    _layoutContent;
    [SerializeField] private Text                   _txtCategory;
    [SerializeField] private InputField             _inputMessage;
    [SerializeField] private ScrollRect             _scroll;

    private QnATopic _QnATopicData;

    private Item_FAQ_Detail_ItemA[] _itemA;
    private Item_FAQ_Detail_ItemQ   _itemQ;

    protected override void Awake() {
        base.Awake();

        // Send stays disabled until OnEndEdit_Message sees text.
        _btnSend.SetInteractable(false, _sprEnableBtn, _sprDisableBtn);
    }

    public override void Init(params object[] args_) {
        base.Init(args_);

        // If args_[0] is not a QnATopic, setup stops here and no items are created.
        _QnATopicData = args_[0] as QnATopic;
        if (null == _QnATopicData) {
            return;
        }

        UpdateCategory();
        UpdateItemA();
        StartCoroutine(ScrollbarPos(isItemQ_: false));
    }

    private void UpdateCategory() {
        if (_QnATopicData.Category < Const.CATEGORY.Length) {
            _txtCategory.text = Const.CATEGORY[_QnATopicData.Category];
        }
    }

    private void UpdateItemA() {
        // One slot per answer message; a slot stays null if its prefab is not created.
        _itemA = new Item_FAQ_Detail_ItemA[_QnATopicData.AnswerMessage.Length];
        for (int i = 0; i < _QnATopicData.AnswerMessage.Length; ++i) {
            _itemA[i] = UIManager.instance.CreateObject<Item_FAQ_Detail_ItemA>("UI/Prefab/Item/Item_FAQ_Detail_ItemA", _layoutContent.transform);
            if (null != _itemA[i]) {
                _itemA[i].SetUp(_QnATopicData.AnswerMessage[i].Message, _QnATopicData.AnswerMessage[i].Created.ToLocalTime());
            }
        }
    }


    /// <summary>
    /// Waits one frame and then for the end of a frame, so the layout group has computed item
    /// heights before they are read.
    /// </summary>
    IEnumerator ScrollbarPos(bool isItemQ_) {

        yield return null;
        yield return new WaitForEndOfFrame();

        if (!isItemQ_) {
            // Sums the question height and all answer heights except the last, plus one spacing
            // per counted item. For example, three answers of 100 with spacing 10 and no question
            // give 200 + 20 = 220.
            float questionHeight = (null != _itemQ) ? _itemQ.GetLayoutHeight() : 0;

            float answerHeight = 0;
            for (int i = 0; i < _itemA.Length; i++) {

                if (i >= _itemA.Length - 1) {
                    break;
                }

                answerHeight += _itemA[i].GetLayoutHeight();

            }

            float height = questionHeight + answerHeight;

            float i2 = (null != _itemQ) ? 1 : 0;
            float itemCount = i2 + (_itemA.Length - 1);
            float spacing = _layoutContent.spacing * itemCount;

            Vector3 pos = _layoutContent.transform.GetComponent<RectTransform>().anchoredPosition3D;
            pos.y = height + spacing;
            _layoutContent.transform.GetComponent<RectTransform>().anchoredPosition3D = pos;
        } else {
            // Adds all answer heights plus one spacing per answer and leaves out the question
            // height; three answers of 100 with spacing 10 give 330.
            float answerHeight = 0;
            for (int i = 0; i < _itemA.Length; i++) {
                answerHeight += _itemA[i].GetLayoutHeight();
            }

            float height = answerHeight;

            float itemCount = _itemA.Length;
            float spacing = _layoutContent.spacing * itemCount;

            Vector3 pos = _layoutContent.transform.GetComponent<RectTransform>().anchoredPosition3D;
            pos.y = height + spacing;
            _layoutContent.transform.GetComponent<RectTransform>().anchoredPosition3D = pos;
        }

    }



    

    /// <summary>
    /// The question item is created on the first edit and reused on later edits.
    /// </summary>
    public void OnEndEdit_Message() {
        bool isEnable = !_inputMessage.text.Equals(string.Empty);
        _btnSend.SetInteractable(isEnable, _sprEnableBtn, _sprDisableBtn);

        if (null == _itemQ) {
            _itemQ = UIManager.instance.CreateObject<Item_FAQ_Detail_ItemQ>("UI/Prefab/Item/Item_FAQ_Detail_ItemQ", _layoutContent.transform);
        }

        if (null != _itemQ) {
            _itemQ.SetUp(_QnATopicData.Category, _inputMessage.text, isVisibleDate_: true);
        }
        
        StartCoroutine(ScrollbarPos(isItemQ_: true));


        
    }

    public void OnClick_BtnSend()
    {
        // The email is empty, and the topic Id places this message under the existing topic.
        NetworkManager.instance.CreateQnA(_QnATopicData.Category, string.Empty, _QnATopicData.Id, _inputMessage.text, () => { });

        // All popups are cleared before the confirmation, so the FAQ popup is opened again in the
        // callback rather than refreshed.
        UIManager.instance.ClearPopupAll();
        UIManager.instance.OpenPopup_OneBtn(
            "Your question has been submitted."
            , "QnA"

            , null
            , () =>
            {
                UIManager.instance.OpenPopup<UIPopup_FAQ>();
                UIManager.instance.GetPopupInst<UIPopup_FAQ>().UpdateScroll();
            }
        );
    }


    public void OnClick_BtnClose() {
        UIManager.instance.ClosePopup();
    }
}
