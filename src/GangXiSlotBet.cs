/*
 * Manages the bet for an 81-line slot. It builds the bet table with a per-line share of the user's
 * maximum bet, shows the total and per-line bet text, and tints both red when the coin check
 * fails. It also picks a starting bet near one fiftieth of the player's coins. SetBetTable must
 * run before SetProperBet, because SetProperBet scans BetTable and multiplies by LineNum.
 */
using System.Collections.Generic;

using UnityEngine;
using TMPro;

public class GangXiSlotBet : MultiSlotBet
{
    /// <summary>
    /// Original bet text colour, captured in Start and restored by Validate when the coin check
    /// passes.
    /// </summary>
    private Color m_IdleColor;

    public TextMeshPro TextMultiBetPro;
    public TextMeshPro TextBetPro;
    public SweetieGangxiButtons m_BtnBetUp;
    public SweetieGangxiButtons m_BtnBetDown;

    void Start()
    {
        m_IdleColor = TextBetPro.color;
    }

    #region Override
    public override void SetBetTable(long[] betTable, int LineNum)
    {
        // The LineNum argument is discarded and both the field and the parameter become 81, so for
        // example a MaxBet of 8100 gives a per-line max of 100 below.
        this.LineNum = LineNum = 81;//Gangxi
        OrgBetTable = betTable;

        List<long> BetList = new List<long>(betTable);
        long maxbet = UserInfoManager.instance.MaxBet / LineNum;
        // The per-line max is appended only when it is missing, and only then is the list sorted;
        // if the value is already present, the input table keeps its given order.
        if (!BetList.Contains(maxbet))
        {
            BetList.Add(maxbet);
            BetList.Sort();
        }

        BetTable = BetList.ToArray();
        // Always starts at the first entry of the resulting table.
        BetIndex = 0;
    }

    public override void Validate()
    {
        long bet = SlotBet.instance.Bet;
        TextBetPro.text = BetToString(BaseSlotUI<MultipleSlotUI>.Instance.TotalBetting());
        TextMultiBetPro.text = BetToString(bet);

        // The text is refreshed in every state, but the colours change only in READY.
        if (BaseSlotManager.Instance.GetState() != (int)BaseSlotManager.GameState.READY)
            return;

        // Coin check
        if (BaseSlotUI.Instance.CheckCoin() == false)
        {
            TextBetPro.color = Color.red;
            TextMultiBetPro.color = Color.red;
        }
        else
        {
            TextBetPro.color = m_IdleColor;
            // The per-line text goes back to white, not to the cached idle colour.
            TextMultiBetPro.color = Color.white;
        }
    }

    public override void Enable()
    {
        Enabled = true;

        m_BtnBetUp.Interactable = true;
        m_BtnBetDown.Interactable = true;
    }

    public override void Disable()
    {
        Enabled = false;

        m_BtnBetUp.Interactable = false;
        m_BtnBetDown.Interactable = false;
    }

    public override void SetProperBet()
    {
        // The target is one fiftieth of the coins. With 40500 coins, LineNum 81, AppliedBetting 1
        // and table [5, 10, 20], the costs are 405, 810 and 1620; 810 matches the target of 810
        // exactly, so index 1 wins.
        long bettingMoney = UserInfoManager.Point.Coin / 50;

        long minDist = long.MaxValue;
        int selectBetIndex = 0;
        for (int i = 0; i < BetTable.Length; ++i)
        {
            long appliedBetCoin = BetTable[i] * LineNum * BaseSlotUI<MultipleSlotUI>.Instance.AppliedBetting();

            //보유금액에서 베팅금액을 뺐을때 가장근소한 차이부터
            long Dist = System.Math.Abs(bettingMoney - appliedBetCoin);

            // Entries costing more than the coins or MaxBet are skipped; if every entry is
            // skipped, index 0 is kept.
            if (Dist < minDist && appliedBetCoin <= UserInfoManager.Point.Coin &&
                appliedBetCoin <= UserInfoManager.instance.MaxBet)
            {
                minDist = Dist;
                selectBetIndex = i;
            }
        }
        BetIndex = selectBetIndex;
        SlotBetText.SetActive(true);
        Validate();
    }
    #endregion
}
