// Stand-in of the game server: the slot machines, their reel strips and the spin.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>One machine of the slot list: its id and uuid (as SlotInfoData looks them up), reels, rows and paylines.</summary>
    public class SlotMachine
    {
        public const int SymbolCount = 10;
        /// <summary>The scatter: three or more anywhere give free spins.</summary>
        public const int Scatter = SymbolCount - 1;
        public const int FreeSpinsWon = 10;

        public int Id;
        public string Uuid;
        public string Name;
        public int ReelCount = 5;
        public int RowCount = 3;
        public int[][] Strips;
        /// <summary>Each payline as the row it crosses on each reel.</summary>
        public int[][] Lines;
        public long[] BetTable = { 1000, 2000, 5000, 10000, 20000, 50000, 100000 };
        public long Pot = 5000000;

        public SlotMachine(int id, string name, Random random)
        {
            Id = id;
            Uuid = "slot-" + id.ToString("00");
            Name = name;
            // FortuneDragonJackpot is a three-reel machine.
            if (id == 13) ReelCount = 3;
            // Each strip holds every symbol three times, shuffled.
            Strips = Enumerable.Range(0, ReelCount)
                .Select(_ => Enumerable.Range(0, SymbolCount * 3).Select(i => i % SymbolCount).OrderBy(_ => random.Next()).ToArray())
                .ToArray();
            var lines = new List<int[]>();
            for (int row = 0; row < RowCount; row++) lines.Add(Enumerable.Repeat(row, ReelCount).ToArray());
            lines.Add(new[] { 0, 1, 2, 1, 0 }.Take(ReelCount).ToArray());
            lines.Add(new[] { 2, 1, 0, 1, 2 }.Take(ReelCount).ToArray());
            Lines = lines.ToArray();
        }

        /// <summary>
        /// The symbol at a row of a reel stopped at stop. The client's reel shows the strip from the stop
        /// down with one hidden symbol above the rows (BaseReel), so row 0 is the entry one past the stop.
        /// </summary>
        public int SymbolAt(int reel, int stop, int row)
        {
            int[] strip = Strips[reel];
            return strip[(stop + 1 + row) % strip.Length];
        }

        /// <summary>Each line as the [reel][row] map the client's BasePrizeManager keeps ("bitmap" of the slot detail).</summary>
        public int[][][] LineBitmaps()
        {
            return Lines.Select(line => Enumerable.Range(0, ReelCount)
                .Select(reel => Enumerable.Range(0, RowCount).Select(row => line[reel] == row ? 1 : 0).ToArray()).ToArray()).ToArray();
        }

        /// <summary>The answer to entering the machine (OnSlotDetail), as BaseSlotMachine.HandleEnterSlot reads it.</summary>
        public JObject Detail(int freeSpins)
        {
            var detail = new JObject
            {
                ["uuid"] = Uuid,
                ["reel"] = JArray.FromObject(Strips),
                ["pot"] = Pot,
                ["bitmap"] = JArray.FromObject(LineBitmaps()),
                ["bet_table"] = JArray.FromObject(BetTable),
                ["line_num"] = Lines.Length,
                ["linked_p_jackpot"] = 0,
                // The shares of the pot the machines with several jackpots show, and each one's least worth in bets.
                ["multi_pot_ratio"] = JArray.FromObject(new[] { 1f, 0.5f, 0.2f, 0.1f, 0.05f }),
                ["multi_pot_min"] = JArray.FromObject(new[] { 100, 50, 20, 10, 5 }),
                ["free_spin"] = freeSpins,
            };
            switch (Id)
            {
                case 13:
                    // FortuneDragonJackpot shows its pot plus this many total bets.
                    detail["jackpot_seed"] = 100;
                    break;
                case 22:
                    // FortuneFullmoonBridge's roulettes: the multiplier on each of its symbols.
                    detail["bonus_multipliers"] = JArray.FromObject(FullmoonBridgeMultipliers);
                    detail["fullmoon_bonus_multipliers"] = JArray.FromObject(FullmoonBridgeMultipliers.Select(multiplier => multiplier * 2));
                    // It lights a win from the line's own bitmap in the spin answer (FortuneFullmoonBridgePrizeManager).
                    detail.Remove("bitmap");
                    break;
            }
            return detail;
        }

        /// <summary>
        /// The four bets offered before entering (UIPopup_Slotbetting), the same in both rooms, open from level 1:
        /// the total of the bet table's first four entries, with one credit a symbol. SweetieGangxi's total is
        /// its nine symbols' credits (SweetieGangxiSlotManager.LoadPlayProperty), the others' their lines'.
        /// </summary>
        public PRIVORA.Data.LobbySlotBetting Betting()
        {
            var betting = new PRIVORA.Data.LobbySlotBetting { Slot_Uuid = Uuid };
            long multiple = Id == 12 ? 9 : Lines.Length;
            foreach (var room in new[] { PRIVORA.Data.LobbyRoom.Normal, PRIVORA.Data.LobbyRoom.High_Limit })
            {
                betting.Bet_Coin[room] = BetTable.Take(4).Select(bet => bet * multiple).ToArray();
                betting.Bet_OpenLevel[room] = new[] { 1, 1, 1, 1 };
                betting.Bet_Symbol[room] = new[] { 1, 1, 1, 1 };
            }
            return betting;
        }

        public static readonly int[] FullmoonBridgeMultipliers = { 2, 3, 5, 2, 3, 10, 2, 3, 5, 8 };

        /// <summary>
        /// Stops the reels (at debugStops when given, else at random) and pays each line whose first
        /// symbols from the left are the same, three or more, bet / lines x the count; three or more
        /// scatters anywhere (or a debug spin type with its lowest bit set) give free spins.
        /// </summary>
        public SpinOutcome Spin(long bet, int debug, int[] debugStops, Random random)
        {
            var outcome = new SpinOutcome();
            outcome.ReelStop = Enumerable.Range(0, ReelCount)
                .Select(reel => debugStops != null && reel < debugStops.Length
                    ? ((debugStops[reel] % Strips[reel].Length) + Strips[reel].Length) % Strips[reel].Length
                    : random.Next(Strips[reel].Length))
                .ToArray();
            long lineBet = Math.Max(1, bet / Lines.Length);
            for (int line = 0; line < Lines.Length; line++)
            {
                int symbol = SymbolAt(0, outcome.ReelStop[0], Lines[line][0]);
                int count = 1;
                while (count < ReelCount && SymbolAt(count, outcome.ReelStop[count], Lines[line][count]) == symbol) count++;
                if (count < 3 || symbol == Scatter) continue;
                var bitmap = new int[RowCount, ReelCount];
                for (int reel = 0; reel < count; reel++) bitmap[Lines[line][reel], reel] = 1;
                long win = lineBet * count * (symbol + 1);
                outcome.Paylines.Add(new JObject { ["line"] = line, ["bitmap"] = JArray.FromObject(bitmap), ["win"] = win, ["symbol"] = symbol, ["count"] = count });
                outcome.TotalWin += win;
            }
            for (int reel = 0; reel < ReelCount; reel++)
                for (int row = 0; row < RowCount; row++)
                    if (SymbolAt(reel, outcome.ReelStop[reel], row) == Scatter) outcome.ScatterCount++;
            if (outcome.ScatterCount >= 3 || (debug & 1) != 0) outcome.NewFreeSpins = FreeSpinsWon;
            return outcome;
        }

        /// <summary>
        /// The fields of the spin answer every machine reads beside the common ones, and each
        /// machine's own (its src/SlotN/SpinResponse.cs), with nothing of the feature triggered.
        /// </summary>
        public void AddOwnFields(JObject result)
        {
            var none = new int[ReelCount];
            result["speed_reel"] = JArray.FromObject(none);
            switch (Id)
            {
                case 5:
                    result["wild_exp"] = JArray.FromObject(none);
                    result["extra"] = 0;
                    result["extra_reel"] = JArray.FromObject(none);
                    result["bonus_reel"] = 0;
                    result["bonus_exp"] = JArray.FromObject(none);
                    result["bonus_symbol"] = 0;
                    break;
                case 3:
                    result["extra_type"] = 0;
                    result["peach_tree"] = JArray.FromObject(none);
                    result["peach_drop"] = JArray.FromObject(none);
                    result["peach_hit_map"] = JArray.FromObject(new int[RowCount, ReelCount]);
                    result["wild_exp_map"] = JArray.FromObject(new int[RowCount, ReelCount]);
                    result["reel_stop2"] = 0;
                    break;
                case 4:
                    result["trigger_bitmap"] = JArray.FromObject(new int[ReelCount, RowCount]);
                    result["fire_cracker"] = JArray.FromObject(none);
                    result["charge_level"] = 0;
                    result["pick_mode"] = new JObject { ["type"] = 0, ["coin"] = 0, ["map"] = new JArray() };
                    break;
                case 9:
                    result["overlay"] = JArray.FromObject(new int[RowCount, ReelCount]);
                    break;
                case 16:
                    // FortunePhoenix: each map is [row, reel]; no respin symbols, links, jackpots or extended wilds.
                    foreach (var map in new[] { "Normal_IsRespinSymbol", "Normal_JackpotType", "Normal_ratio", "Respin_IsRespinSymbol", "Respin_IsLink", "Respin_IsNewLink", "Respin_JackpotType", "Respin_JackpotWin", "Respin_ratio", "Respin_FillRatio" })
                        result[map] = JArray.FromObject(new int[RowCount, ReelCount]);
                    result["RespinSpeedReel"] = JArray.FromObject(none);
                    result["Bonus_ExtensionWild"] = JArray.FromObject(none);
                    result["RemainingRespinCount"] = 0;
                    result["RespinWin"] = 0;
                    result["Respin_Fill"] = false;
                    break;
                case 22:
                    // FortuneFullmoonBridge: no stacked wilds, no roulette, no full moon.
                    result["StackReel"] = JArray.FromObject(none);
                    result["BonusMultiplierList"] = new JArray();
                    result["BonusMultiplier"] = 0;
                    result["ShowFullMoon"] = false;
                    result["EndFullMoon"] = false;
                    result["FullMoonQueueRemaingCount"] = 0;
                    break;
                case 20:
                    result["StackReel"] = JArray.FromObject(none);
                    result["ActionReel"] = JArray.FromObject(none);
                    result["JackpotWinList"] = new JArray();
                    result["JackpotMark"] = JArray.FromObject(new int[RowCount, ReelCount]);
                    break;
            }
        }
    }

    public class SpinOutcome
    {
        public int[] ReelStop;
        public List<JObject> Paylines = new List<JObject>();
        public long TotalWin;
        public int ScatterCount;
        public int NewFreeSpins;
    }
}
