/*
 * Category picker that closes itself and passes the chosen index to the open QnA popup, where
 * UpdateCategory validates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopup_QnA_Category : UIPopup {

    public void OnClick_BtnCategory(int idx_) {
        UIManager.instance.ClosePopup();

        UIPopup_QnA popup = UIManager.instance.GetPopupInst<UIPopup_QnA>();
        if (null != popup) {
            popup.UpdateCategory(idx_);
        }
    }

    public void OnClick_BtnClose() {
        UIManager.instance.ClosePopup();
    }
}
