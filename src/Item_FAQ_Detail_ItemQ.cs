using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The question row of the FAQ detail, Q&A history and reply popups: category, text and date,
/// sized like Item_FAQ_Detail_ItemA.
/// </summary>
public class Item_FAQ_Detail_ItemQ : MonoBehaviour
{
    [SerializeField]
    private Text _txtCategory;
    [SerializeField]
    private Text _txtText;
    [SerializeField]
    private Text _txtTime;
    [SerializeField]
    private Image _imgTextBack;
    [SerializeField]
    private LayoutElement _layout;

    /// <summary>
    /// A reply topic hides the category. The date shows when given, or today's with
    /// isVisibleDate_ (a question being written); otherwise it is hidden.
    /// </summary>
    public void SetUp(int category, string text, DateTime? date = null, bool isReply = false, bool isVisibleDate_ = false)
    {
        _txtCategory.gameObject.SetActive(!isReply);
        // A category past the table keeps the old text, as Item_FAQ does.
        if (category >= 0 && category < Const.CATEGORY.Length)
        {
            _txtCategory.text = Const.CATEGORY[category];
        }

        _txtText.text = text;

        if (date == null && isVisibleDate_)
        {
            date = DateTime.Now;
        }
        _txtTime.gameObject.SetActive(date != null);
        if (date != null)
        {
            _txtTime.text = ((DateTime)date).ToString("MM/dd/yyyy");
        }

        // Text height plus the background's fixed margin around the text.
        Rect back = (_imgTextBack.transform as RectTransform).rect;
        _layout.preferredHeight = _txtText.preferredHeight + back.height - (_txtText.transform as RectTransform).rect.height;
    }

    public float GetLayoutHeight()
    {
        return _layout.preferredHeight;
    }
}
