/*
 * Bet logic for a slot where the stake is a per-unit bet multiplied by the applied symbol bets,
 * with a fixed 25-line table that always includes the user's max bet divided by 25. In bankrupt
 * mode Bet and TotalBet come from the current bankrupt offer instead of the table.
 */
using PRIVORA.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MultiSlotBet : SlotBet
{
    public Text TextMultiBet;

    public override long Bet
    {
        get
        {
            // In bankrupt mode the offer's fixed bet is split evenly across the symbol bets. With
            // an offer of 1000 and symbol bets {1, 1, 2}, the per-unit bet is 250. If every symbol
            // bet is zero, the bet reads as zero.
            if (BaseSlotManager.instance.IsBankruptMode)
            {
                int multi = 0;
                for (int i = 0; i < BaseSlotUI<MultipleSlotUI>.instance.SymbolBet.Length; ++i)
                {
                    multi += BaseSlotUI<MultipleSlotUI>.instance.SymbolBet[i];
                }
                return multi == 0 ? 0 : UserInfoManager.instance.currentBankruptOffer.Bet / multi;
            }

            // A negative BetIndex reads as a zero bet rather than indexing the table.
            if (BetIndex < 0)
            {
                return 0;
            }
            else
            {
                return BetTable[BetIndex];
            }
        }
    }

    public override long TotalBet
    {
        get
        {
            if (BaseSlotManager.instance.IsBankruptMode)
            {
                return UserInfoManager.instance.currentBankruptOffer.Bet;
            }

            return Bet * BaseSlotUI<MultipleSlotUI>.instance.AppliedBetting();
        }
    }

    public override void SetBetTable(long[] betTable, int LineNum)
    {
        // The LineNum argument is replaced by 25, so the entry added below is always MaxBet / 25;
        // with a max bet of 500,000 it inserts 20,000 if absent, re-sorts, and the index resets to
        // the smallest bet.
        this.LineNum = LineNum = 25;
        OrgBetTable = betTable;
        List<long> newBets = new List<long>(betTable);
        long MaxBet = (UserInfoManager.instance.MaxBet / LineNum);
        if (!newBets.Contains(MaxBet))
        {
            newBets.Add(MaxBet);
            newBets.Sort();
        }
        BetTable = newBets.ToArray();
        BetIndex = 0;
    }

    public override void Validate()
    {
        long bet = SlotBet.instance.Bet;

        TextBet.text = BetToString(BaseSlotUI<MultipleSlotUI>.instance.TotalBetting());
        TextMultiBet.text = "BET x " + BetToString(bet);

        // The texts refresh in any state, but the affordability colour changes only while the game
        // is READY: red when CheckCoin fails, white otherwise.
        if (BaseSlotManager.instance.GetState() != (int)BaseSlotManager.GameState.READY)
            return;

        if (BaseSlotUI.instance.CheckCoin() == false)
        {
            TextBet.color = Color.red;
            TextMultiBet.color = Color.red;
        }
        else
        {
            TextBet.color = Color.white;
            TextMultiBet.color = Color.white;
        }
    }
}
