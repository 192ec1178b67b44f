using System.Collections.Generic;

/// <summary>
/// The wins of a spin for this theme, and its jackpot lines: the server names the lines that won a
/// jackpot (JackpotWinList), and each is shown on its own before its popup.
/// </summary>
public class GoldenFrogPrizeManager : BasePrizeManager
{
    /// <summary>
    /// Jackpot lines of the spin, line number to jackpot type.
    /// </summary>
    private Dictionary<int, int> jackpotLines = new Dictionary<int, int>();

    /// <summary>
    /// The cells of each line to show, one array per reel, made by MakePayLine.
    /// </summary>
    private Dictionary<int, int[][]> payLines = new Dictionary<int, int[][]>();

    /// <summary>
    /// Runs as the spin answer arrives, before the slot manager adds the jackpot lines.
    /// </summary>
    public override void CreatPrizeList(SlotCommon.SpinResponse sp)
    {
        base.CreatPrizeList(sp);
        jackpotLines.Clear();
        payLines.Clear();
    }

    public void AddJackpotLine(int lineId, int type)
    {
        jackpotLines[lineId] = type;
    }

    /// <summary>
    /// A winning line shows its winning cells; a jackpot line that paid nothing else shows the
    /// whole line from the payline table.
    /// </summary>
    public void MakePayLine()
    {
        payLines.Clear();
        for (int i = 0; i < prizeList.Count; i++)
        {
            payLines[prizeList[i].line] = prizeList[i].bitmap;
        }
        foreach (int line in jackpotLines.Keys)
        {
            if (!payLines.ContainsKey(line) && bitmapData != null && line < bitmapData.Length)
            {
                payLines[line] = GetBitMap(line, bitmapData[line].Length);
            }
        }
    }

    /// <summary>
    /// Lights one line over the dimmed reels; index is the jackpot's place in the spin's list.
    /// </summary>
    public void ShowOnePayLine(int lineId, int index)
    {
        StopShowOnePayLine();
        int[][] bitmap;
        if (payLines.TryGetValue(lineId, out bitmap))
        {
            WallSwitch(true);
            BaseSlotMachine.instance.PlaySymbols(bitmap);
        }
    }

    public void StopShowOnePayLine()
    {
        WallSwitch(false);
        BaseSlotMachine.instance.StopSymbols();
    }
}
