/*
 * Collects a question with a category, a message and an optional email, and enables Send only when
 * there is a message and a category. The category is chosen in a separate popup that calls
 * UpdateCategory with an index. Sending creates the QnA entry on the server and shows a
 * confirmation; confirming refreshes the FAQ popup's history and closes this popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPopup_QnA : UIPopup {
    [SerializeField] private Sprite _sprEnableBtn;
    [SerializeField] private Sprite _sprDisableBtn;

    [SerializeField] private Button _btnSend;

    [SerializeField] private Text       _txtCategory;
    [SerializeField] private InputField _inputMessage;
    [SerializeField] private InputField _inputEmail;

    private int _curCategory;

    protected override void Awake() {
        base.Awake();

        UpdateCategory(0);
        CheckSend();
    }

    private void CheckSend() {
        // The email does not affect this check, although editing it still re-runs the check.
        bool    isEnable    = !_inputMessage.text.Equals(string.Empty) && 0 <= _curCategory;
        _btnSend.SetInteractable(isEnable, _sprEnableBtn, _sprDisableBtn);
    }

    public void UpdateCategory(int idx_) {
        // Indices at or beyond Const.CATEGORY.Length are ignored, and the previous category is
        // kept.
        if (idx_ < Const.CATEGORY.Length) {
            _txtCategory.text = Const.CATEGORY[idx_];
            _curCategory      = idx_;
            
            CheckSend();
        }
    }

    public void OnEndEdit_Message() {
        CheckSend();
    }

    public void OnEndEdit_Email() {
        CheckSend();
    }

    public void OnClick_BtnSend() {
        // 0 fills the argument where UIPopup_Reply passes the topic's Id. The completion callback
        // is empty, so the confirmation below does not wait for the server.
        NetworkManager.instance.CreateQnA(_curCategory, _inputEmail.text, 0, _inputMessage.text, () => { });
        
        
        UIManager.instance.OpenPopup_OneBtn(
            
            "Your question has been submitted."
            ,"QnA"
            ,null
            ,() => 
                    {
                        UIPopup_FAQ popup = UIManager.instance.GetPopupInst<UIPopup_FAQ>();
                        if (null != popup)
                        {
                            popup.UpdateHistory(true);
                        }

                        Close();
                    }
                );
    }

    public void OnClick_BtnCategory() {
        UIManager.instance.OpenPopup<UIPopup_QnA_Category>();
    }

    public void OnClick_BtnClose() {
        UIManager.instance.ClosePopup();
    }
}
