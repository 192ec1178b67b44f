/*
 * After the base validation, shows the bet as the line count, then " x ", then the table bet at
 * BetIndex.
 */
using UnityEngine;
using UnityEngine.UI;
using PRIVORA.Data;
using PRIVORA.Protocol;

public class Line_243_SlotBet : SlotBet
{
    public Text TextMultiBet;

    public override void Validate()
    {
        base.Validate();

        long bet = BetTable[BetIndex];
        TextMultiBet.text = (BetToString(LineNum) + " x " + BetToString(bet));
    }
}
