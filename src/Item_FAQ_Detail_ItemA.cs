/*
 * Sizes one message bubble in the FAQ detail view. SetUp writes the text and an optional date,
 * hiding the date label when none is given. It then sets the LayoutElement's preferred height to
 * the text's preferred height plus the padding that the background image has around the text rect.
 * GetLayoutHeight returns that stored height.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 홈 FAQ 팝업에서 자세한 페이지를 보는 Item입니다.<para/>
/// </summary>
public class Item_FAQ_Detail_ItemA : MonoBehaviour
{
    #region ======================== [ private_var ]
    [SerializeField]
    private Text _txtText;                      //, 내용
    [SerializeField]
    private Text _txtTime;                      //, 시간
    [SerializeField]
    private Image _imgTextBack;                 //, 내용 Image
    [SerializeField]
    private LayoutElement _layout;      //, Layout Rect
    #endregion ======================== [ private_var ]



    #region ======================== [ public_func ]
    public void SetUp(string message_, DateTime? createTime_ = null)
    {
        // The text must be assigned before preferredHeight is read below, or the height would be
        // measured from the old message.
        _txtText.text = message_;
        CreateTime(createTime_);
        // For example, a background rect 120 high around a text rect 80 high gives 40 of padding,
        // so a text with a preferred height of 200 produces a layout height of 240.
        _layout.preferredHeight = _txtText.preferredHeight + GetHeight();
    }

    public float GetLayoutHeight()
    {
        return _layout.preferredHeight;
    }
    #endregion



    #region ======================== [ private_func ]
    private void CreateTime(DateTime? createTime_)
    {
        if (createTime_ != null)
        {
            // Formats the date as two-digit month, two-digit day and four-digit year, separated by
            // slashes.
            _txtTime.text = ((DateTime)createTime_).ToString("MM/dd/yyyy");
        }
        else
        {
            _txtTime.Hide();
        }
    }

    private float GetHeight()
    {
        Rect rect = (_imgTextBack.transform as RectTransform).rect;
        // Padding is the background rect's height minus the text rect's height, read from the
        // current layout.
        return rect.height - (_txtText.transform as RectTransform).rect.height;
    }
    #endregion ======================== [ private_func ]
}
