/*
 * Drives one recycled row of the infinity-scroll FAQ list. On each Reload it takes the entry at
 * that index from UserInfoManager.instance.FAQList and shows its category name and question text.
 * Clicking the row opens the FAQ detail popup with the stored entry.
 */
using PRIVORA.Data;
using RenbeVik.InfinityScrollView;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// =========================================================
/// <para> 
/// #. FAQ 리스트 Item 
/// </para>
/// </summary>
public class Item_FAQ : InfinityBaseItem
{
    #region ======================== [ private_var ]
    [SerializeField]
    private Text _txtCategory;                              //, 카테고리
    [SerializeField]
    private Text _txtText;                                  //, 간략한 내용

    private FAQ _FAQData;                                   //, FAQ Data
    #endregion

    #region ======================== [ public_func ]
    public override void Reload(InfinityScrollView infinity, int _index)
    {
        base.Reload(infinity, _index);
        // An index past the end of FAQList leaves _FAQData and both labels as they were from this
        // row's previous reload.
        if(false == UpdateData(_index))
        {
            return;
        }

        UpdateCategory();
        UpdateText();
    }
    #endregion



    #region ======================== [ private_func ]
    private bool UpdateData(int idx_)
    {
        // Only the upper bound is checked; the index supplied by the scroll view is used directly.
        if (idx_ >= UserInfoManager.instance.FAQList.Count)
        {
            return false;
        }
        _FAQData = UserInfoManager.instance.FAQList[idx_];
        return true;
    }

    private void UpdateCategory()
    {
        // A category outside the bounds of Const.CATEGORY leaves the old category text in place
        // rather than throwing.
        if (_FAQData.Category >= 0 && _FAQData.Category < Const.CATEGORY.Length)
        {
            _txtCategory.text = Const.CATEGORY[_FAQData.Category];
        }
    }

    private void UpdateText()
    {
        // Only the question text is shown in the list row.
        _txtText.text = _FAQData.QuestionTEN;
    }

    public void OnClick_BtnItem()
    {
        // Passes the entry from the last successful reload, so the popup matches what the row
        // displays.
        UIManager.instance.OpenPopup<UIPopup_FAQ_Detail>(_FAQData);
    }
    #endregion
}
