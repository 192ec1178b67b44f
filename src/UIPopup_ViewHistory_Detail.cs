/*
 * Detail popup for a single question-and-answer topic. Init takes the topic as its first argument
 * and sets the collect and reply buttons from its answers and ids. It then builds a question item
 * and one item per answer under the vertical layout, and a frame later scrolls the content. Until
 * a topic is given, the collect button stays hidden and both buttons stay disabled, as Awake
 * leaves them. Collecting marks every answer as collected locally, disables the button and
 * requests the coins from the server, then animates the amount returned.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using PRIVORA.Data;

public class UIPopup_ViewHistory_Detail : UIPopup
{
    
    [SerializeField] private VerticalLayoutGroup _layoutContent;
    [SerializeField] private Sprite _sprEnableBtn;
    [SerializeField] private Sprite _sprDisableBtn;
    [SerializeField] private Button _btnCollect;
    [SerializeField] private Button _btnReply;
    [SerializeField] ScrollRect _scroll;

    private QnATopic _QnATopicData;
    private Item_FAQ_Detail_ItemQ _itemQ;
    private Item_FAQ_Detail_ItemA[] _itemA;
    
    protected override void Awake()
    {
        base.Awake();

        _btnCollect.Hide();
        _btnCollect.SetInteractable(false, _sprEnableBtn, _sprDisableBtn);
        _btnReply.SetInteractable(false, _sprEnableBtn, _sprDisableBtn);
    }

    public override void Init(params object[] args_)
    {
        base.Init(args_);

        _QnATopicData = args_[ 0 ] as QnATopic;
        if (null == _QnATopicData)
        {
            // Returning here keeps the Awake state: collect hidden, both buttons disabled and no
            // items built.
            return;
        }

        UpdateCollectBtn();
        UpdateReplyBtn();
        UpdateItem();

        StartCoroutine(ScrollbarPos());
    }
    
    private void UpdateCollectBtn()
    {
        // sum totals the reward coins of all answers, and vld records whether any reward is
        // unclaimed. For example, 100 collected plus 50 not collected gives a shown, enabled
        // button; 100 collected alone gives a shown but disabled button.
        var sum = 0L;
        var vld = false;

        for (var ind = 0; ind < _QnATopicData.AnswerMessage.Length; ++ind)
        {
            var data = _QnATopicData.AnswerMessage[ ind ];

            sum += data.RewardCoin;
            if (0 < data.RewardCoin && false == data.IsCoinCollected)
            {
                vld = true;
            }
        }
        
        // 顯示
        _btnCollect.SetActive(0 < sum);
        _btnCollect.SetInteractable(vld, _sprEnableBtn, _sprDisableBtn);
    }

    private void UpdateReplyBtn()
    {
        // A positive ReplyTopicId that differs from the topic's own Id hides the reply button.
        // With ReplyTopicId 0 the button is shown and is enabled only if there is at least one
        // answer. With ReplyTopicId equal to Id it is shown but disabled.
        var topicHide = 0 < _QnATopicData.ReplyTopicId && _QnATopicData.ReplyTopicId != _QnATopicData.Id;
        if (topicHide) 
        {
            _btnReply.Hide();
        }
        
        else
        {
            var isReplyAvalible = 0 < _QnATopicData.AnswerMessage.Length && 0 == _QnATopicData.ReplyTopicId;
            _btnReply.SetInteractable(isReplyAvalible, _sprEnableBtn, _sprDisableBtn);
            _btnReply.Show();
        }
    }
    
    private void UpdateItem()
    {
        _itemQ = UIManager.instance.CreateObject<Item_FAQ_Detail_ItemQ>("UI/Prefab/Item/Item_FAQ_Detail_ItemQ", _layoutContent.transform);
        if (null != _itemQ)
        {
            // The same test as in UpdateReplyBtn, passed on as the question item's isReply flag.
            var topicHide = 0 < _QnATopicData.ReplyTopicId && _QnATopicData.ReplyTopicId != _QnATopicData.Id;

            _itemQ.SetUp(category:_QnATopicData.Category,
                         text:_QnATopicData.QuestionMessage.Message,
                         date:_QnATopicData.QuestionMessage.Created.ToLocalTime(),
                         isReply:topicHide);
        }

        // Answer items are created in array order after the question, so the layout lists them in
        // that order.
        _itemA = new Item_FAQ_Detail_ItemA[_QnATopicData.AnswerMessage.Length];
        for (var ind=0; ind < _QnATopicData.AnswerMessage.Length; ++ind)
        {
            _itemA[ ind ] = UIManager.instance.CreateObject<Item_FAQ_Detail_ItemA>("UI/Prefab/Item/Item_FAQ_Detail_ItemA", _layoutContent.transform);
            if (null != _itemA[ ind ])
            {
                _itemA[ ind ].SetUp(message_:_QnATopicData.AnswerMessage[ ind ].Message,
                                    createTime_:_QnATopicData.AnswerMessage[ ind ].Created.ToLocalTime());
            }
        }
    }

    IEnumerator ScrollbarPos()
    {
        // Waits one frame so the layout group has sized the new items before their heights are
        // read.
        yield return null;

        var ItemQ_Height = null == _itemQ ? 0 : _itemQ.GetLayoutHeight();
        var ItemA_Height = 0f;
        // Adds every answer height except the last. For example, a question of 200, answers of
        // 100, 150 and 120 and a spacing of 10 give 450 plus 3 spacings, so y = 480.
        for (var i=0; i< _itemA.Length; ++i)
        {
            if (i >= _itemA.Length - 1)
            {
                break;
            }
            ItemA_Height += _itemA[ i ].GetLayoutHeight();
        }

        // 計算Content高度
        var Total_Item_Height = ItemQ_Height + ItemA_Height;
        var Total_ItemCount = (null == _itemQ ? 0 : 1) + (_itemA.Length - 1);
        var Total_Spacing = _layoutContent.spacing * Total_ItemCount;

        // 移動Content高度
        var Pos = (_layoutContent.transform as RectTransform).anchoredPosition3D;
        Pos.y = Total_Item_Height + Total_Spacing;
        (_layoutContent.transform as RectTransform).anchoredPosition3D = Pos;
    }

    public void OnClick_BtnCollect()
    {
        if (null == _QnATopicData)
        {
            return;
        }
        
        // The flags are set and the button disabled before the request is sent, without waiting
        // for its reply.
        for (var ind = 0; ind < _QnATopicData.AnswerMessage.Length; ++ind)
        {
            _QnATopicData.AnswerMessage[ ind ].IsCoinCollected = true;
        }

        _btnCollect.SetInteractable(false, _sprEnableBtn, _sprDisableBtn);
        NetworkManager.instance.CollectQnARewardCoin(_QnATopicData.Id, OnAction);
        
        void OnAction(long coin)
        {
            // The coin amount animated comes from the server callback, not from the summed
            // rewards.
            Profile.instance.UpdateCoinAnimation(coin, Profile.AniType.SERIAL, transform, null);
        }
    }

    public void OnClick_BtnReply()
    {
        UIManager.instance.OpenPopup<UIPopup_Reply>(_QnATopicData);
    }

    public void OnClick_BtnClose()
    {
        UIManager.instance.ClosePopup();
    }
}
