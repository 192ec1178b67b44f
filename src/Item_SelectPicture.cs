/*
 * Shows one row of up to five selectable profile pictures in the picture popup, with a check mark
 * on the selected one. Reload first calls UpdateData, which gets the popup and finds the five
 * buttons, images and check marks once, wiring each button to its handler. Each slot is then drawn
 * from the popup's picture list at row times five plus slot. A tap clears the popup's selection,
 * records the new one and stores its position in SelectIdx, which Reload compares against so the
 * mark is redrawn when a row object is reused.
 */
using System;
using RenbeVik.InfinityScrollView;
using UnityEngine;
using UnityEngine.UI;

public class Item_SelectPicture : InfinityBaseItem
{
    private static readonly int MAX_ITEM_COUNT = 5;

    private UIPopup_ProfileSelectPicture _popupSelectPicture;

    private Button        [] _arrBtnPicture;
    private Image         [] _arrImgPicture;
    private Transform     [] _arrTmCheck;

    private int _curPictureIdx;

    private bool[] _arrIsCheck = new bool[MAX_ITEM_COUNT];

    public override void Reload(InfinityScrollView infinity_, int idx_)
    {
        base.Reload(infinity_, idx_);

        // UpdateData must run before the loop because it creates the arrays the loop reads; on
        // later reloads the arrays already exist and only the popup lookup is checked.
        UpdateData();

        _curPictureIdx = idx_;

        for (int i = 0; i < _arrBtnPicture.Length; ++i)
        {
            _arrIsCheck[i] = _popupSelectPicture.GetSelectPicture(_curPictureIdx, 1);

            // Position in the popup's list, e.g. row 3 slot 2 is picture 17.
            int idx = MAX_ITEM_COUNT * idx_ + i;

            if(idx == _popupSelectPicture.SelectIdx)
            {
                _arrTmCheck[i].SetActive(Index == _curPictureIdx);
            }
            else
            {
                _arrTmCheck[i].SetActive(false);
            }

            //리스트 승인 카운트를 넘어서면 seting 안함.
            if (idx < _popupSelectPicture.GetPictureLength())
            {
                _arrBtnPicture[i].Show();

                Texture2D temp = _popupSelectPicture.GetPciture(idx);
                // A null texture leaves the slot's previous sprite in place.
                if (null != temp)
                {
                    // The sprite covers the whole texture with its pivot at the centre.
                    _arrImgPicture[i].sprite = Sprite.Create(temp, new Rect(0, 0, temp.width, temp.height), new Vector2(0.5f, 0.5f));
                }
            }
            else
            {
                _arrBtnPicture[i].Hide();
            }
        }
    }

    private void UpdateData()
    {
        if (null == _popupSelectPicture)
        {
            _popupSelectPicture = UIManager.Instance.GetPopupInst<UIPopup_ProfileSelectPicture>();
        }

        if (null == _arrBtnPicture && null == _arrImgPicture && null == _arrTmCheck)
        {
            _arrBtnPicture = new Button[MAX_ITEM_COUNT];
            _arrImgPicture = new Image[MAX_ITEM_COUNT];
            _arrTmCheck = new Transform[MAX_ITEM_COUNT];

            for (int i = 0; i < _arrBtnPicture.Length; ++i)
            {
                _arrBtnPicture[i] = transform.Find<Button>("Image" + (i + 1).ToString());
                 _arrImgPicture[i] = _arrBtnPicture[i].GetComponent<Image>();
                 _arrTmCheck[i] = _arrBtnPicture[i].transform.Find("Sel" + (i + 1).ToString());
            }

            _arrBtnPicture[0].AddEvent(new Action(OnClick_BtnSelect1));
            _arrBtnPicture[1].AddEvent(new Action(OnClick_BtnSelect2));
            _arrBtnPicture[2].AddEvent(new Action(OnClick_BtnSelect3));
            _arrBtnPicture[3].AddEvent(new Action(OnClick_BtnSelect4));
            _arrBtnPicture[4].AddEvent(new Action(OnClick_BtnSelect5));
            
        }
    }

    /// <summary>
    /// Clears the popup's selection, then turns on the mark of the slot at row_ times five plus
    /// col_ only when that position falls in this row; the handlers pass this row, so it is slot
    /// col_.
    /// </summary>
    private void SetSel(int row_, int col_)
    {
        _popupSelectPicture.DelSel();
        for (int i = 0; i < _arrBtnPicture.Length; ++i)
        {
            int idx = MAX_ITEM_COUNT * _curPictureIdx + i;
            if(idx == (row_ * MAX_ITEM_COUNT) + col_)
            {
                bool temp = Index == row_;
                UnityEngine.Debug.Log("i : " + i + ", row : " + row_ + ", col : " + col_ + "Falg : " + temp);
                _arrTmCheck[i].SetActive(Index == row_);
            }
        }
    }

    /// <summary>
    /// Each handler marks its slot, resets and sets the popup's selection for this row and slot,
    /// redraws the mark, and last stores the flat position, e.g. row 2 slot 0 gives 10.
    /// </summary>
    private void OnClick_BtnSelect1()
    {
        _arrIsCheck[0] = true;

        _popupSelectPicture.ResetPicture();
        _popupSelectPicture.SetSelectPicture(_curPictureIdx, 0, _arrIsCheck[0]);

        _popupSelectPicture.OnSelect(_curPictureIdx, 0);
        SetSel(_curPictureIdx, 0);
        _popupSelectPicture.SelectIdx = _curPictureIdx * MAX_ITEM_COUNT;
    }

    private void OnClick_BtnSelect2()
    {
        _arrIsCheck[1] = true;

        _popupSelectPicture.ResetPicture();
        _popupSelectPicture.SetSelectPicture(_curPictureIdx, 1, _arrIsCheck[1]);

        _popupSelectPicture.OnSelect(_curPictureIdx, 1);
        SetSel(_curPictureIdx, 1);
        _popupSelectPicture.SelectIdx = _curPictureIdx * MAX_ITEM_COUNT + 1;
    }

    private void OnClick_BtnSelect3()
    {
        _arrIsCheck[2] = true;

        _popupSelectPicture.ResetPicture();
        _popupSelectPicture.SetSelectPicture(_curPictureIdx, 2, _arrIsCheck[2]);

        _popupSelectPicture.OnSelect(_curPictureIdx, 2);
        SetSel(_curPictureIdx, 2);
        _popupSelectPicture.SelectIdx = _curPictureIdx * MAX_ITEM_COUNT + 2;
    }

    private void OnClick_BtnSelect4()
    {
        _arrIsCheck[3] = true;

        _popupSelectPicture.ResetPicture();
        _popupSelectPicture.SetSelectPicture(_curPictureIdx, 3, _arrIsCheck[3]);

        _popupSelectPicture.OnSelect(_curPictureIdx, 3);
        SetSel(_curPictureIdx, 3);
        _popupSelectPicture.SelectIdx = _curPictureIdx * MAX_ITEM_COUNT + 3;
    }

    private void OnClick_BtnSelect5()
    {
        _arrIsCheck[4] = true;

        _popupSelectPicture.ResetPicture();
        _popupSelectPicture.SetSelectPicture(_curPictureIdx, 4, _arrIsCheck[4]);

        _popupSelectPicture.OnSelect(_curPictureIdx, 4);
        SetSel(_curPictureIdx, 4);
        _popupSelectPicture.SelectIdx = _curPictureIdx * MAX_ITEM_COUNT + 4;
    }
}
