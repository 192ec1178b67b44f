/*
 * Fills one row of up to three player pictures from LobbyLogic's profile list, three profiles per
 * row. Reload works out the last row, records its own row and calls UpdateData, which finds the
 * three picture widgets, hides them all when this is the last row or beyond, then sets up and
 * shows one widget per profile that exists.
 */
using PRIVORA.Data;
using RenbeVik.InfinityScrollView;
using UnityEngine;

public class Item_LobbyFriend : InfinityBaseItem
{
    private UIPopup_Profile _lobbyProfile;

    private static readonly int MAX_ITEM_COUNT = 3;

    private UICommon_Profile[] _arrBtnPicture;
    private int _curPictureIdx;

    private int rowIdx;

    public override void Reload(InfinityScrollView infinity_, int idx_)
    {
        base.Reload(infinity_, idx_);

        // rowIdx is the last row's index: 6 profiles give 1, 7 give 2, and an empty list gives -1.
        if (LobbyLogic.instance._listPlayerProfile.Count % MAX_ITEM_COUNT == 0)
            rowIdx = LobbyLogic.instance._listPlayerProfile.Count / MAX_ITEM_COUNT - 1;
        else
            rowIdx = LobbyLogic.instance._listPlayerProfile.Count / MAX_ITEM_COUNT;

        _curPictureIdx = idx_;

        UpdateData();
    }

    public void UpdateData()
    {
        if (_arrBtnPicture == null)
        {
            _arrBtnPicture = new UICommon_Profile[MAX_ITEM_COUNT];
            for (int i = 0; i < _arrBtnPicture.Length; ++i)
            {
                _arrBtnPicture[i] = transform.Find<UICommon_Profile>("UICommon_Profile" + (i + 1).ToString());
            }

            if(_curPictureIdx < rowIdx)
            {
                //페이스북 아이디 리스트는 마지막 전에는 무조건 3개
            } 
            else
            {
                for (int i = 0; i < MAX_ITEM_COUNT; ++i)
                {
                    _arrBtnPicture[i].Hide();
                }
            }
        }

        if (LobbyLogic.instance._listPlayerProfile.Count > 0)
        {
            UnityEngine.Debug.Log(_curPictureIdx);

            for (int i = 0; i < MAX_ITEM_COUNT; ++i)
            {
                // Stops at the list end, e.g. 7 profiles on row 2 fill only slot 0 with profile 6.
                if (_curPictureIdx * MAX_ITEM_COUNT + i > LobbyLogic.instance._listPlayerProfile.Count - 1)
                    break;

                UpdateEntityProfile(i, LobbyLogic.instance._listPlayerProfile[_curPictureIdx * MAX_ITEM_COUNT + i]);
            }

            // Clearing the array makes the next UpdateData find the widgets again and repeat the
            // last-row hiding; it has to come after the loop that uses it.
            _arrBtnPicture = null;
        }
    }

    private void UpdateEntityProfile(int idx_, PlayerProfile player_)
    {
        _arrBtnPicture[idx_].SetUp(player_, UserInfoManager.PictureSize.Player, LobbyLogic.instance._curProfileType, LobbyLogic.instance);
        _arrBtnPicture[idx_].transform.Show();
    }
}
