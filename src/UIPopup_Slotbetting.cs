using System;
using PRIVORA.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bet choice before entering a slot. Init takes (SlotInfo, lobby room number); the slot's four
/// bet tables for that room come from the login's lobby_slot_betting. A bet opens at its level,
/// and choosing it sets UserInfoManager.CurrentBettingDepth (coin, symbol bet) and enters the slot.
/// </summary>
public class UIPopup_Slotbetting : UIPopup
{
    private const int BET_COUNT = 4;

    private SlotInfo _slotInfo;
    private LobbyRoom _room;
    private LobbySlotBetting _betting;
    private Button[] _btnBet;

    protected override void Awake()
    {
        base.Awake();

        _btnBet = new Button[BET_COUNT];
        for (int i = 0; i < BET_COUNT; ++i)
        {
            int index = i;
            _btnBet[i] = transform.Find("Dialog/Bet" + i).GetComponent<Button>();
            _btnBet[i].onClick.AddListener(() => OnClick_BtnBet(index));
        }
        transform.Find("Dialog/CloseButton").GetComponent<Button>().onClick.AddListener(Close);
    }

    public override void Init(params object[] args_)
    {
        base.Init(args_);

        _slotInfo = args_[0] as SlotInfo;
        _room = (LobbyRoom)(int)args_[1];
        _betting = Array.Find(UserInfoManager.instance.lobbySlotBetting, betting => betting.Slot_Uuid == _slotInfo.Uuid);

        for (int i = 0; i < BET_COUNT; ++i)
        {
            _btnBet[i].interactable = UserInfoManager.Point.Level >= _betting.Bet_OpenLevel[_room][i];
            _btnBet[i].transform.Find("Text").GetComponent<Text>().text = _betting.Bet_Coin[_room][i].ToString("#,0");
        }
    }

    public void OnClick_BtnBet(int index_)
    {
        Sound.Play("Meta_se_button_1");
        UserInfoManager.instance.CurrentBettingDepth[0] = (int)_betting.Bet_Coin[_room][index_];
        UserInfoManager.instance.CurrentBettingDepth[1] = _betting.Bet_Symbol[_room][index_];
        Close();
        GameManager.instance.EnterSlotScene(_slotInfo.Id);
    }
}
