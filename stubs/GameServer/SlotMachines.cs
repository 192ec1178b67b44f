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
        /// <summary>
        /// The scatter: three or more anywhere give free spins. The machines number it 200, as their reels light it (BaseReel.isScatterSymbol)
        /// and their slot managers count it (e.g. RedWallSlotManager.OnReelDown, DragonBallReels.isNotableSymbol, FortunePhoenixSlotManager.OnReelDown);
        /// FortuneCash, whose symbols are its chips (FortuneCashSymbol: index / 10), and SweetieGangxi's ring of marbles have none (-1: its
        /// place on the strips holds a plain 9).
        /// </summary>
        public readonly int Scatter;
        public const int FreeSpinsWon = 10;

        public int Id;
        public string Uuid;
        public string Name;
        public int ReelCount = 5;
        public int RowCount = 3;
        /// <summary>The symbols the client's reel holds above the rows, hidden (BaseSlotMachine.hideColNum).</summary>
        public int HiddenRows = 1;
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
            Scatter = id == 8 || id == 12 ? -1 : 200;
            // FortuneDragonJackpot is a three-reel machine.
            if (id == 13) ReelCount = 3;
            // DragonBall: nine reels of one symbol each (a three by three grid), none hidden.
            if (id == 7) { ReelCount = 9; RowCount = 1; HiddenRows = 0; }
            // BeautifulGoddess shows four rows (BeautifulGoddessSlotMachine.initSymbolIndexesBGs, its [4, 5] overlay).
            if (id == 11) RowCount = 4;
            // Each strip holds every symbol three times, but the scatter once (symbols 1 and 2 take its other places:
            // about one spin in a hundred gives free spins), shuffled.
            // FortuneCash's hold instead each chip group's three symbols twice (the group's index / 10, FortuneCashPopupManager.InitPopupSymbols).
            Strips = Enumerable.Range(0, ReelCount)
                .Select(_ => Enumerable.Range(0, SymbolCount * 3).Select(i => id == 8 ? i % 15 / 3 * 10 + i % 3 + 1 : i > SymbolCount && i % SymbolCount == SymbolCount - 1 ? i / SymbolCount : i % SymbolCount == SymbolCount - 1 && Scatter >= 0 ? Scatter : i % SymbolCount).OrderBy(_ => random.Next()).ToArray())
                .ToArray();
            // FortunePhoenix's respin symbol (FortunePhoenixReels.IsRespinSymbol: above 200) takes the first of symbol 2's places on each strip.
            if (id == 16) foreach (var strip in Strips) strip[Array.IndexOf(strip, 2)] = RespinSymbol;
            // Panda's bonus symbol takes the first of symbol 1's places on each strip.
            if (id == 5) foreach (var strip in Strips) strip[Array.IndexOf(strip, 1)] = PandaBonusSymbol;
            // CutieCat's, BeautifulGoddess's, RedWall's and GoldenDragon's wild (100: CutieCatSymbol, BeautifulGoddessSlotMachine.initSymbolIndexesBGs,
            // RedWallSlotMachine.initSymbolIndexesRedWall, GoldenDragonSymbols.WildMulty) takes the first of symbol 1's places on reels 2 to 4.
            if (id == 2 || id == 6 || id == 9 || id == 11) for (int reel = 1; reel <= 3; reel++) Strips[reel][Array.IndexOf(Strips[reel], 1)] = Wild;
            var lines = new List<int[]>();
            for (int row = 0; row < RowCount; row++) lines.Add(Enumerable.Repeat(row, ReelCount).ToArray());
            lines.Add(new[] { 0, 1, 2, 1, 0 }.Take(ReelCount).ToArray());
            lines.Add(new[] { 2, 1, 0, 1, 2 }.Take(ReelCount).ToArray());
            // DragonBall's one line runs through its nine reels in order.
            Lines = id == 7 ? lines.Take(1).ToArray() : lines.ToArray();
            if (id == 12)
            {
                // SweetieGangxi: one ring of 24 marbles, each one of the nine symbols, and one line: the marble it stops on.
                ReelCount = RowCount = 1;
                Strips = new[] { Enumerable.Range(0, GangxiMarbles).Select(i => i % 9).ToArray() };
                Lines = new[] { new[] { 0 } };
            }
        }

        public const int GangxiMarbles = 24;
        /// <summary>The marbles that make SweetieGangxi's jackpot ready, and win it once ready.</summary>
        public static readonly int[] GangxiJackpotMarbles = { 3, 15 };
        public const int RespinSymbol = 201;
        public const int Wild = 100;
        /// <summary>The multipliers of RedWall's unlocking wilds (RWWildSymbol's x2, x3, x5) and of GreatFortuneFirecracker's overlay wilds.</summary>
        public static readonly int[] WildMultipliers = { 2, 3, 5 };

        /// <summary>Panda's bonus symbol of its free spins (bonus_symbol), and what its bamboo reels count as.</summary>
        public const int PandaBonusSymbol = 11;

        /// <summary>
        /// The symbol at a row of a reel stopped at stop. The client's reel shows the strip from the stop
        /// down with the hidden symbols above the rows (BaseReel), so row 0 is the entry HiddenRows past the stop.
        /// </summary>
        public int SymbolAt(int reel, int stop, int row)
        {
            int[] strip = Strips[reel];
            return strip[(stop + HiddenRows + row) % strip.Length];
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
                // The strips free spins change to (BaseSlotMachine.ChangeReelStrips): the same ones, as the spin stops on them.
                ["bonus_reel"] = JArray.FromObject(Strips),
                ["bonus_reel2"] = JArray.FromObject(Strips),
                ["pot"] = Pot,
                ["bitmap"] = JArray.FromObject(LineBitmaps()),
                ["bet_table"] = JArray.FromObject(BetTable),
                ["line_num"] = Lines.Length,
                ["linked_p_jackpot"] = 0,
                // The shares of the pot the machines with several jackpots show, and each one's least worth in bets.
                ["multi_pot_ratio"] = JArray.FromObject(MultiPotRatio),
                ["multi_pot_min"] = JArray.FromObject(MultiPotMin),
                ["free_spin"] = freeSpins,
            };
            switch (Id)
            {
                case 8:
                    // FortuneCash: each symbol's number at each symbol bet (0 to 5), by symbol index (its strips' and its start's 0) then bet: the bet.
                    detail["symbol_ratio"] = JObject.FromObject(Strips.SelectMany(strip => strip).Append(0).Distinct().ToDictionary(symbol => symbol.ToString(),
                        symbol => Enumerable.Range(0, 6).ToDictionary(bet => bet.ToString(), bet => bet)));
                    break;
                case 10:
                    // GreatFortunePond's multiplier reel: its strips of the multipliers 300 to 303.
                    detail["multi_reel"] = detail["multi_reel_bonus"] = JArray.FromObject(MultiReel);
                    break;
                case 13:
                    // FortuneDragonJackpot shows its pot plus this many total bets.
                    detail["jackpot_seed"] = 100;
                    // Its lines' cells count the hidden symbol above and below the rows (FortuneDragonJackpotPrizeManager.GetBitMapIndexValue).
                    detail["bitmap"] = JArray.FromObject(LineBitmaps().Select(line => line.Select(reel => new[] { 0 }.Concat(reel).Concat(new[] { 0 }))));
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

        /// <summary>The shares of the pot of the machines with several jackpots, least first, and each one's least worth in bets.</summary>
        public static readonly float[] MultiPotRatio = { 0.05f, 0.1f, 0.2f, 0.5f, 1f };
        public static readonly int[] MultiPotMin = { 5, 10, 20, 50, 100 };

        /// <summary>GreatFortunePond's multiplier reel strip (the same in free spins), of the multipliers 300 to 303: x2 to x5.</summary>
        public static readonly int[] MultiReel = { 300, 301, 302, 303, 300, 301, 302, 303 };

        public static readonly int[] FullmoonBridgeMultipliers = { 2, 3, 5, 2, 3, 10, 2, 3, 5, 8 };

        /// <summary>
        /// Stops the reels (at debugStops when given, else at random) and pays each line whose first
        /// symbols from the left are the same (or the wild), three or more, bet / lines x the count; three or more
        /// scatters anywhere (or a debug spin type with its lowest bit set) give free spins. wilds: RedWall's locked wilds of its free spins (below);
        /// wildMultiplier: what the reels' wilds multiply their lines' win by (GoldenDragon's free spins).
        /// </summary>
        public SpinOutcome Spin(long bet, int debug, int[] debugStops, Random random, int[] symbolBet = null, bool freeSpin = false, int[] held = null, int[] wilds = null, int wildMultiplier = 1)
        {
            var outcome = new SpinOutcome();
            outcome.ReelStop = Enumerable.Range(0, ReelCount)
                .Select(reel => debugStops != null && reel < debugStops.Length
                    ? ((debugStops[reel] % Strips[reel].Length) + Strips[reel].Length) % Strips[reel].Length
                    : random.Next(Strips[reel].Length))
                .ToArray();
            // A respin keeps the reels it holds.
            for (int reel = 0; held != null && reel < ReelCount; reel++)
                if (held[reel] >= 0) outcome.ReelStop[reel] = held[reel];
            // FortunePhoenix's debug Respin3 to Respin5 (2 to 4 in the lowest four bits) with no stops of its own stops the first 3 to 5 reels
            // on the respin symbol, in the middle row.
            int respinSymbols = Id == 16 && debugStops == null && !freeSpin && debug > 0 ? (debug & 0xF) + 1 : 0;
            for (int reel = 0; respinSymbols >= 3 && respinSymbols <= ReelCount && reel < respinSymbols; reel++)
                outcome.ReelStop[reel] = (Array.IndexOf(Strips[reel], RespinSymbol) - HiddenRows - RowCount / 2 + Strips[reel].Length) % Strips[reel].Length;
            // A debug spin for free spins with no stops of its own stops reels 1, 3 and 5 on the scatter, in the middle row (Panda counts those);
            // MonkeyKing's extra bonus reels 2 to 4, those it lands last (MonkeyKingSlotMachine.ReelEnd). BeautifulGoddess's Scatter2 to Scatter5
            // (2 to 5) ask for that many scatters: reels 1, 3, 5, then 2 and 4. DragonBall's lands on its grid's corners' reels 1, 5 and 9 (DragonBallReels' start layout, ScatterLock),
            // where its free spins hold them, their scatters locked (DragonBallReels.ReelSpin), whatever the stops asked.
            int debugScatters = Id == 11 && debug >= 2 && debug <= 5 ? debug : DebugFreeSpins(debug) ? 3 : 0;
            if (debugStops == null && debugScatters > 0 || Id == 7 && freeSpin)
                foreach (int reel in Id == 3 && debug != 3 ? new[] { 1, 2, 3 } : Id == 7 ? new[] { 0, 4, 8 } : new[] { 0, 2, 4, 1, 3 }.Take(debugScatters))
                    outcome.ReelStop[reel] = (Array.IndexOf(Strips[reel], Scatter) - HiddenRows - RowCount / 2 + Strips[reel].Length) % Strips[reel].Length;
            if (Id == 12)
            {
                // The ring's head lands on the marble at the stop, which pays its symbol's credits x (symbol + 1);
                // with the debug panel's "Extra_2" (4) the lit run grows to the six marbles up to the head (extra squares), each paying.
                bool extraSquares = debug == 4;
                outcome.Own["extra_squares"] = extraSquares;
                // Its "Extra_1_2" to "Extra_1_4" (1 to 3): the extra respin, the head stopping 2 to 4 times in all (the first stop, then at random), each stop paying.
                int headStops = debug >= 1 && debug <= 3 ? debug + 1 : 1;
                outcome.Own["extra_respin"] = headStops > 1;
                outcome.ReelStop = outcome.ReelStop.Concat(Enumerable.Range(1, headStops - 1).Select(_ => random.Next(GangxiMarbles))).ToArray();
                long creditBet = Math.Max(1, bet / Math.Max(1, symbolBet != null ? symbolBet.Sum() : 9));
                // A lit marble 3 or 15 makes the jackpot ready (SweetieGangxiReels.SetJackpotReady).
                bool jackpotReady = false;
                foreach (int head in outcome.ReelStop)
                    for (int lit = 0; lit < (extraSquares ? 6 : 1); lit++)
                    {
                        jackpotReady |= GangxiJackpotMarbles.Contains((head - lit + GangxiMarbles) % GangxiMarbles);
                        int marble = Strips[0][(head - lit + GangxiMarbles) % GangxiMarbles];
                        int credits = symbolBet != null && marble < symbolBet.Length ? symbolBet[marble] : 1;
                        long marbleWin = creditBet * credits * (marble + 1);
                        outcome.Paylines.Add(new JObject { ["line"] = outcome.Paylines.Count, ["bitmap"] = JArray.FromObject(new int[1, 1] { { 1 } }), ["win"] = marbleWin, ["symbol"] = marble, ["count"] = 1 });
                        outcome.TotalWin += marbleWin;
                    }
                outcome.Own["jackpot_ready"] = jackpotReady;
                return outcome;
            }
            // GoldenFrog's and FortuneFullmoonBridge's debug st_2 to st_5 and ac_2 to ac_5 (1 or 2 in the four bits at 4 x the reel's index):
            // that reel's stacked wild, which stops it all wild and counts as any symbol, or its action wild, which only rolls wilds while it spins.
            var wildField = Enumerable.Range(0, ReelCount).Select(reel => Id == 20 || Id == 22 ? reel == 0 ? 0 : (debug >> (4 * reel)) & 0xF : 0).ToArray();
            // FortunePhoenix's debug BlockWild1 to BlockWild3 (bits 5 to 7) in free spins: reel 1 to 3 expands to a block wild, counting as any symbol.
            if (Id == 16 && freeSpin)
            {
                for (int reel = 1; reel <= 3; reel++) if ((debug & (1 << (4 + reel))) != 0) wildField[reel] = 1;
                outcome.Own["Bonus_ExtensionWild"] = JArray.FromObject(wildField);
            }
            if (Id == 20)
            {
                outcome.Own["StackReel"] = JArray.FromObject(wildField.Select(field => field == 1 ? 1 : 0));
                outcome.Own["ActionReel"] = JArray.FromObject(wildField.Select(field => field == 2 ? 1 : 0));
            }
            // FortuneFullmoonBridge's one array holds 2 for a stacked wild and 1 for an action wild.
            if (Id == 22) outcome.Own["StackReel"] = JArray.FromObject(wildField.Select(field => field == 1 ? 2 : field == 2 ? 1 : 0));
            // GoldenTree's debug StackReel_1 to StackReel_3 and ActionReel_1 to ActionReel_3 (2 or 3 in the four bits at 8 + 4 x the reel's index)
            // in free spins: reel 1 to 3's stacked or action wild as above, flagged in bonus_mode (GoldenTreeSlotManager.OnSpinRequestCallback).
            if (Id == 15 && freeSpin)
            {
                for (int reel = 1; reel <= 3; reel++) wildField[reel] = Math.Max(0, ((debug >> (8 + 4 * reel)) & 0xF) - 1);
                outcome.Own["bonus_mode"] = new JObject { ["stack_reel"] = JArray.FromObject(wildField.Select(field => field == 1)), ["wild_action"] = JArray.FromObject(wildField.Select(field => field == 2)) };
            }
            // Panda's debug Extra3 to Extra5 (2 to 4) in free spins: its first 3 to 5 reels are extra reels (PandaExtraManager.extraBitmap),
            // which turn to bamboo on every row (PandaSlotMachine.ExpandExtra), shown and paid as its free spins' bonus symbol.
            var extraReel = Enumerable.Range(0, ReelCount).Select(reel => Id == 5 && freeSpin && debug >= 2 && debug <= 4 && reel <= debug ? 1 : 0).ToArray();
            // MonkeyKing's, Panda's and LionDancing's free spins (but for MonkeyKing's extra bonus and Panda's extra reels): the middle reel
            // turns wild on every row when its stop is even, counting as any symbol: MonkeyKing's expanded wild (wild_exp_map, [row, reel];
            // MonkeyKingExpWildManager.ExpandWilds reads the top row), Panda's (wild_exp, a flag a reel; PandaExpWildManager), LionDancing's
            // firecracker opening a wild over the reel (fire_cracker, a flag a reel; LDFireworkCrackerManager).
            if ((Id == 3 && debug != 1 && debug != 2 || Id == 5 && extraReel[ReelCount / 2] == 0 || Id == 4) && freeSpin && outcome.ReelStop[ReelCount / 2] % 2 == 0)
            {
                wildField[ReelCount / 2] = 1;
                var expanded = new int[RowCount, ReelCount];
                for (int row = 0; row < RowCount; row++) expanded[row, ReelCount / 2] = 1;
                if (Id == 3) outcome.Own["wild_exp_map"] = JArray.FromObject(expanded);
                else outcome.Own[Id == 5 ? "wild_exp" : "fire_cracker"] = JArray.FromObject(wildField);
            }
            // Panda's free spins: each other reel showing its bonus symbol on a row is a bonus reel (bonus_exp, a flag a reel;
            // PandaExtraManager.bonusBitmap), which turns to bamboo on every row (PandaSlotMachine.Expandbonus), shown and paid as its extra reels are.
            var bonusReel = Enumerable.Range(0, ReelCount).Select(reel => Id == 5 && freeSpin && extraReel[reel] == 0 && wildField[reel] == 0
                && Enumerable.Range(0, RowCount).Any(row => SymbolAt(reel, outcome.ReelStop[reel], row) == PandaBonusSymbol) ? 1 : 0).ToArray();
            if (bonusReel.Contains(1)) outcome.Own["bonus_exp"] = JArray.FromObject(bonusReel);
            long lineBet = Math.Max(1, bet / Lines.Length);
            // The wild counts as any symbol on a line; CutieCat's, and BeautifulGoddess's in free spins, double the line's win, its cell overlaid
            // with its x2 (overlay, [row from the bottom, reel]: CutieCatSlotMachine.PlayMultiple; BeautifulGoddessSlotMachine.ActiveMultiple shows it as 102).
            var wildOverlay = new int[RowCount, ReelCount];
            // The cells ([row, reel]) a wild covers, with what it multiplies its lines' win by (1: nothing); GoldenDragon's reel wilds in free spins.
            var cellWild = new int[RowCount, ReelCount];
            for (int reel = 0; reel < ReelCount; reel++)
                for (int row = 0; row < RowCount && wildMultiplier > 1; row++)
                    if (SymbolAt(reel, outcome.ReelStop[reel], row) == Wild) cellWild[row, reel] = wildMultiplier;
            // RedWall's free spins: a wild landing locks on its cell for the next two spins (wilds: each cell's spins left, [row x ReelCount + reel]),
            // covering it. The overlay tells each cell's change (RedWallSlotManager.OnSpinRequestCallback, RWWildLayerManager.updateInfo): -1 a wild
            // locked, -2 its life 2 to 1, 101 to 103 its last spin, which unlocks it x2, x3 or x5 on the lines it pays (the overlay's lines).
            for (int reel = 0; wilds != null && reel < ReelCount; reel++)
                for (int row = 0; row < RowCount; row++)
                {
                    int left = wilds[row * ReelCount + reel], code = left == 2 ? -2 : left == 1 ? 101 + random.Next(3) : SymbolAt(reel, outcome.ReelStop[reel], row) == Wild ? -1 : 0;
                    wildOverlay[RowCount - 1 - row, reel] = code;
                    cellWild[row, reel] = code > 100 ? WildMultipliers[code - 101] : Math.Min(left, 1);
                    wilds[row * ReelCount + reel] = code == -1 ? 2 : code == -2 ? 1 : 0;
                }
            // GreatFortuneFirecracker's free spins: one in three overlays a cell of reels 2 to 4 with a wild x2, x3 or x5 (its debug Wild_X2 to Wild_X5,
            // bits 16 to 19, the middle cell with that multiplier), shown as 100 + its multiplier (overlay: GreatFortuneFirecrackerSlotMachine.ActiveMultiple).
            if (Id == 17 && freeSpin)
            {
                int multiplier = (debug >> 16) & 0xF, wildReel = 2, wildRow = 1;
                if (multiplier < 2 && random.Next(3) == 0) { multiplier = WildMultipliers[random.Next(3)]; wildReel = 1 + random.Next(3); wildRow = random.Next(RowCount); }
                if (multiplier >= 2) wildOverlay[RowCount - 1 - wildRow, wildReel] = cellWild[wildRow, wildReel] = multiplier;
            }
            Func<int, int, int> shown = (reel, row) => extraReel[reel] == 1 || bonusReel[reel] == 1 ? PandaBonusSymbol : cellWild[row, reel] > 0 ? Wild : SymbolAt(reel, outcome.ReelStop[reel], row);
            var overlayLines = new JArray();
            // FortuneLanternFestival's free spins: the debug panel's lantern wilds (bits 12 up, one a shown cell, row by row from the top) lock a wild on
            // their cells, counting as any symbol; those on a paid line multiply its win by their 2, 5 or 8 added up (their overlay value), any other is 100
            // (FortuneLanternFestivalLanternManager.PrizeWildNormal); the win before them is normal_win (FortuneLanternFestivalSlotManager.PrizeMulti).
            var lanterns = new int[RowCount, ReelCount];
            for (int cell = 0; Id == 18 && freeSpin && cell < lanterns.Length; cell++)
                if ((debug >> (12 + cell) & 1) != 0) lanterns[cell / ReelCount, cell % ReelCount] = 100;
            long normalWin = 0;
            for (int line = 0; line < Lines.Length; line++)
            {
                int symbol = shown(0, Lines[line][0]);
                int count = 1;
                while (count < ReelCount && (shown(count, Lines[line][count]) == symbol || wildField[count] == 1 || shown(count, Lines[line][count]) == Wild || lanterns[Lines[line][count], count] > 0)) count++;
                if (count < 3 || symbol == Scatter || symbol == RespinSymbol) continue;
                var bitmap = new int[RowCount, ReelCount];
                for (int reel = 0; reel < count; reel++) bitmap[Lines[line][reel], reel] = 1;
                long win = lineBet * count * (symbol + 1);
                // FortuneCash pays a chip group's symbol at its column's credits (SYMBOL_BET) of one credit's bet, x the count x its place in the group.
                if (Id == 8 && symbolBet != null) win = bet / Math.Max(1, symbolBet.Sum()) * symbolBet[symbol / 10] * count * (symbol % 10);
                if (win == 0) continue;
                for (int reel = 1; reel < count && (Id == 9 || Id == 11 && freeSpin); reel++)
                    if (shown(reel, Lines[line][reel]) == Wild) { win *= 2; wildOverlay[RowCount - 1 - Lines[line][reel], reel] = 2; }
                normalWin += win;
                for (int reel = 0; reel < count; reel++) win *= Math.Max(1, cellWild[Lines[line][reel], reel]);
                int times = 0;
                for (int reel = 0; reel < count; reel++)
                {
                    if (lanterns[Lines[line][reel], reel] == 100) lanterns[Lines[line][reel], reel] = new[] { 2, 5, 8 }[random.Next(3)];
                    times += lanterns[Lines[line][reel], reel];
                }
                if (times > 0) win *= times;
                var payline = new JObject { ["line"] = line, ["bitmap"] = JArray.FromObject(bitmap), ["win"] = win, ["symbol"] = symbol, ["count"] = count };
                outcome.Paylines.Add(payline);
                if (wilds != null && Enumerable.Range(0, count).Any(reel => wildOverlay[RowCount - 1 - Lines[line][reel], reel] is -2 or > 100)) overlayLines.Add(payline);
                outcome.TotalWin += win;
            }
            if (Id == 9 || Id == 11 || Id == 17 && freeSpin || wilds != null) outcome.Own["overlay"] = JArray.FromObject(wildOverlay);
            // RedWall's overlay's lines, those crossing a locked wild; the client counts the wilds' multiplied win up from the lines' own (normal_win).
            if (wilds != null) outcome.Own["overlay_paylines"] = overlayLines;
            if (Id == 18)
            {
                // Its overlay's rows count from the bottom, the hidden row below the rows first (FortuneLanternFestivalReels.PlaySymbols); 0: no lantern wild.
                var overlay = new int[RowCount + 1, ReelCount];
                for (int cell = 0; cell < lanterns.Length; cell++) overlay[RowCount - cell / ReelCount, cell % ReelCount] = lanterns[cell / ReelCount, cell % ReelCount];
                outcome.Own["overlay"] = JArray.FromObject(overlay);
                if (normalWin != outcome.TotalWin) outcome.Own["multi_win"] = outcome.TotalWin;
            }
            if (normalWin != outcome.TotalWin) outcome.Own["normal_win"] = normalWin;
            // DragonBall's scatters held in its free spins give no more free spins.
            for (int reel = 0; reel < ReelCount; reel++)
                for (int row = 0; row < RowCount; row++)
                    if (shown(reel, row) == Scatter && wildField[reel] != 1 && !(Id == 7 && freeSpin && reel % 4 == 0)) outcome.ScatterCount++;
            // A debug spin for free spins answers as three scatters would (BeautifulGoddess's as the scatters it asks for).
            outcome.ScatterCount = Math.Max(debugScatters, outcome.ScatterCount);
            // GoldenTree's and GoldenFrog's by the scatters: 8, 15 or 25 (GoldenTreeFreespinManager.FreeCount, GoldenFrogFreeSpinManager.GetFreespinsEnter).
            if (outcome.ScatterCount >= 3) outcome.NewFreeSpins = Id == 15 || Id == 20 ? new[] { 8, 15, 25 }[Math.Min(outcome.ScatterCount, 5) - 3] : FreeSpinsWon;
            // FortuneIngots' free spins add one free spin a scatter (FortuneIngotsSlotManager.OnFreeScatterIncreaseAniEnter).
            if (Id == 1 && freeSpin && outcome.NewFreeSpins > 0) outcome.NewFreeSpins = outcome.ScatterCount;
            if (Id == 7 && debug == 8 && held == null)
            {
                // DragonBall's debug "Respin" (8): one respin, holding the reels (nonzero in the overlay's one row) of the first reel's symbol.
                int first = SymbolAt(0, outcome.ReelStop[0], 0);
                outcome.Held = Enumerable.Range(0, ReelCount).Select(reel => SymbolAt(reel, outcome.ReelStop[reel], 0) == first ? outcome.ReelStop[reel] : -1).ToArray();
                var overlay = new int[1, ReelCount];
                for (int reel = 0; reel < ReelCount; reel++) overlay[0, reel] = outcome.Held[reel] >= 0 ? 1 : 0;
                outcome.Own["respin"] = 1;
                outcome.Own["overlay"] = JArray.FromObject(overlay);
            }
            // GreatFortuneFirecracker's scatter outside free spins opens its envelope pick (GreatFortuneFirecrackerFreeSpinManager), played
            // up to the level answered (bonus_levle): the debug panel's Scatter_1 to Scatter_3 (1 to 3 in bits 12 to 15) pay bet x 10 x the
            // level on that level's pick (bonus_win, shown beside the total win: paid beside it), with no free spins; Scatter_Free (4) passes
            // the three levels to its free spins; Scatter_Random (0) takes the level of reel 2's stop (1 to 4).
            if (Id == 17 && !freeSpin && outcome.NewFreeSpins > 0)
            {
                int bonusLevel = (debug >> 12) & 0xF;
                if (bonusLevel < 1 || bonusLevel > 4) bonusLevel = 1 + outcome.ReelStop[1] % 4;
                outcome.Own["bonus_levle"] = bonusLevel;
                if (bonusLevel < 4)
                {
                    outcome.NewFreeSpins = 0;
                    outcome.PaidBeside = bet * 10 * bonusLevel;
                    outcome.Own["bonus_win"] = outcome.PaidBeside;
                }
            }
            switch (Id)
            {
                case 5:
                    // Panda: the extra reels and their mode (PandaGameMode.EXTRA_BONUS_MODE.DIRECT, 1); free spins won are of its
                    // bonus symbol 11, which the client shows red (PandaSlotManager.GameMode and SetGameMode).
                    outcome.Own["extra"] = extraReel.Contains(1) ? 1 : 0;
                    outcome.Own["extra_reel"] = JArray.FromObject(extraReel);
                    if (outcome.NewFreeSpins > 0) outcome.Own["bonus_symbol"] = PandaBonusSymbol;
                    break;
                case 1:
                case 7:
                    // The debug Jackpot5 to Jackpot9 of FortuneIngots (2 to 6) and DragonBall (3 to 7): that many jackpot symbols,
                    // paying their jackpot as the client shows it (UserInfoManager.GetMultiPot: 5 symbols the first, of the least share).
                    // DragonBall's Jackpot4 (9): four, which win none (DBJackpotManager.ShowJackpot shows no popup under five);
                    // the count alone fades its music out (DragonBallSlotManager.FadeBGM).
                    if (Id == 7 && debug == 9) outcome.Own["jackpot_count"] = 4;
                    int jackpotSymbols = debug + (Id == 1 ? 3 : 2);
                    if (jackpotSymbols < 5 || jackpotSymbols > 9) break;
                    PayJackpot(outcome, jackpotSymbols, MultiPot(bet, jackpotSymbols - 5));
                    break;
                case 2:
                    // RedWall's debug "Jackpot" (bit 1): its one jackpot as it shows it, the pot's share at this bet
                    // (RedWallSlotManager.UpdateOnProgressive, UserInfoManager.GetSinglePot), paid beside the lines.
                    if ((debug & 2) == 0) break;
                    PayJackpot(outcome, 1, SinglePot(bet));
                    break;
                case 11:
                    // BeautifulGoddess: in free spins two scatters already add free spins (BeautifulGoddessPrizeManager.IsPrizeScatter).
                    if (freeSpin && outcome.ScatterCount == 2) outcome.NewFreeSpins = 2;
                    // Its debug "Goddess" (1): the goddess's big win, bet x 20, paid beside the lines.
                    bool goddess = debug == 1;
                    outcome.Own["goddess_bigwin"] = goddess;
                    outcome.Own["goddess_win"] = goddess ? bet * 20 : 0;
                    if (goddess) outcome.TotalWin += bet * 20;
                    break;
                case 3:
                    // MonkeyKing's debug "ExtraD" and "ExtraR" (1, 2): its extra bonus DIRECT or RETURN (0, 1: MKGameMode.EXTRA_BONUS_MODE).
                    // RETURN first stops reel 4 two places short (the scatter under the rows), then spins it up onto reel_stop2, where the lines were paid.
                    if (debug == 1 || debug == 2)
                    {
                        outcome.Own["extra_type"] = debug - 1;
                        outcome.Own["reel_stop2"] = outcome.ReelStop[3];
                        if (debug == 2) outcome.ReelStop[3] = (outcome.ReelStop[3] - 2 + Strips[3].Length) % Strips[3].Length;
                    }
                    // Its debug "Jackpot" (4): the jackpot it shows, the pot's share at this bet (MonkeyKingSlotManager.UpdateOnProgressive), paid beside the lines.
                    if (debug != 4) break;
                    PayJackpot(outcome, 1, SinglePot(bet));
                    break;
                case 13:
                    // FortuneDragonJackpot's debug "Extra" (1): the reels' extra show.
                    outcome.Own["next_extra_show"] = debug == 1;
                    // Its debug "Jackpot" (2): the jackpot it shows, the pot's share at this bet (UserInfoManager.GetSinglePot) plus jackpot_seed bets, paid beside the lines.
                    if (debug != 2) break;
                    PayJackpot(outcome, 1, SinglePot(bet) + 100 * bet);
                    break;
                case 6:
                    // GoldenDragon's debug "X5", "X10" and "X20" (1 to 3) outside free spins: its scatters' multiplier 5, 10 or 20
                    // (GoldenDragonSymbols.CalcScatterMulty), the lines' win times it; the client counts from normal_win up to total_win
                    // (GoldenDragonSlotManager.HasScatterMulty, HitEventMultiplier).
                    if (debug >= 1 && debug <= 3 && !freeSpin)
                    {
                        outcome.Own["scatter_multiplier"] = 5 << (debug - 1);
                        outcome.Own["normal_win"] = outcome.TotalWin;
                        outcome.TotalWin *= 5 << (debug - 1);
                    }
                    // Its debug "Jackpot" (4): the jackpot it shows, the pot's share at this bet (GoldenDragonSlotManager.UpdateOnProgressive), paid beside the lines.
                    if (debug == 4) PayJackpot(outcome, 1, SinglePot(bet));
                    // Each free spin tells the wild multiplier its wilds pay by (GoldenDragonSlotManager.OnSpinRequestCallback), shown on them as 101 to 104.
                    if (wildMultiplier > 1) outcome.Own["wild_multiplier"] = wildMultiplier;
                    // Free spins won spin its bonus slot (GoldenDragonBonusSlot), whose first reel stops on the free
                    // spins (5 to 8) and second on the wild multiplier (2 to 5, GoldenDragonSymbols.WildMulty): the first two reels' stops, modulo 4.
                    if (outcome.NewFreeSpins == 0) break;
                    outcome.NewFreeSpins = 5 + outcome.ReelStop[0] % 4;
                    outcome.Own["wild_multiplier"] = 2 + outcome.ReelStop[1] % 4;
                    break;
                case 22:
                    // FortuneFullmoonBridge: free spins won (three scatters or more) spin the roulette, which stops on the free spins' multiplier.
                    if (outcome.NewFreeSpins == 0) break;
                    int stop = random.Next(FullmoonBridgeMultipliers.Length);
                    outcome.Own["BonusMultiplierList"] = new JArray { stop };
                    outcome.Own["BonusMultiplier"] = FullmoonBridgeMultipliers[stop];
                    break;
                case 15:
                case 17:
                case 18:
                    // GoldenTree's debug Mini to Grand (1 to 4 in bits 4 to 7): that pot (0 to 3); GreatFortuneFirecracker's Grand, Maxi,
                    // Major, Minor, Mini and FortuneLanternFestival's Mega, Maxi, Major, Minor, Mini (1 to 5): that pot (4 to 0). It is won
                    // in the pick mode, its picks in order (map) giving it a third time on the sixth pick, no other pot more than twice,
                    // and pays as its meter shows it (GoldenTreeSlotManager.UpdateOnProgressive, GreatFortuneFirecrackerSlotManager.GetPot).
                    int pots = Id == 15 ? 4 : 5;
                    int pot = Id == 15 ? ((debug >> 4) & 0xF) - 1 : 5 - ((debug >> 4) & 0xF);
                    // GoldenTree's "Extra" (2 in the lowest four bits) fills the tree at once and plays the pick mode as its extra pick mode
                    // (GoldenTreeSlotMachine.ReelEnd): of the pot asked, else of the middle cell's symbol (mod 4).
                    bool extra = Id == 15 && (debug & 0xF) == 2;
                    if (extra && pot < 0) pot = SymbolAt(2, outcome.ReelStop[2], 1) % pots;
                    // Their trigger's "Jackpot" (3 in bits 8 to 11) with no pot asked: the pot of the symbol under the trigger (the middle cell), its index mod 5.
                    if ((pot < 0 || pot >= pots) && ((debug >> 8) & 0xF) == 3) pot = SymbolAt(ReelCount / 2, outcome.ReelStop[ReelCount / 2], RowCount / 2) % pots;
                    if (pot < 0 || pot >= pots) break;
                    long potWin = MultiPot(bet, pot);
                    Pot = 0;
                    outcome.Own[extra ? "extra_pick_mode" : "pick_mode"] = new JObject { ["type"] = pot, ["coin"] = potWin, ["map"] = JArray.FromObject(new[] { (pot + 1) % pots, pot, (pot + 2) % pots, pot, (pot + 1) % pots, pot }) };
                    outcome.Own["jackpot_count"] = 1;
                    outcome.Own["jackpot_win"] = potWin;
                    // GoldenTree's and GreatFortuneFirecracker's clients show the total win plus the jackpot
                    // (GoldenTreeSlotManager.ApplyFinalWin, GreatFortuneFirecrackerSlotManager.ApplyCoinBigWinGFF): paid beside it.
                    if (Id != 18) outcome.PaidBeside += potWin;
                    else outcome.TotalWin += potWin;
                    break;
                case 10:
                    // GreatFortunePond: a line win with a scatter shown turns the multiplier reel (GreatFortunePondSlotManager.OnSpinRequestCallback),
                    // which stops at random with its middle row's multiplier lit (300 to 303: x2 to x5), multiplying the lines' win (normal_win) into the total.
                    if (outcome.TotalWin == 0 || outcome.ScatterCount == 0) break;
                    int multiIndex = random.Next(MultiReel.Length);
                    outcome.Own["multi_reel"] = true;
                    outcome.Own["multi_reel_index"] = multiIndex;
                    outcome.Own["multi_reel_bitmap"] = JArray.FromObject(new[] { 0, 1, 0 });
                    outcome.Own["normal_win"] = outcome.TotalWin;
                    outcome.TotalWin *= MultiReel[(multiIndex + HiddenRows + RowCount / 2) % MultiReel.Length] - 300 + 2;
                    outcome.Own["multi_win"] = outcome.TotalWin;
                    break;
                case 20:
                    // GoldenFrog's debug Mini to Mega (2 to 6 in the lowest four bits): that jackpot (0 to 4) on line 0, marked on its cells, as its meter shows it.
                    int jackpot = (debug & 0xF) - 2;
                    if (jackpot < 0 || jackpot > 4) break;
                    long jackpotWin = MultiPot(bet, jackpot);
                    outcome.Own["JackpotWinList"] = new JArray { new JObject { ["lineId"] = 0, ["type"] = jackpot, ["win"] = jackpotWin } };
                    var mark = new int[RowCount, ReelCount];
                    for (int reel = 0; reel < ReelCount; reel++) mark[Lines[0][reel], reel] = 1;
                    outcome.Own["JackpotMark"] = JArray.FromObject(mark);
                    PayJackpot(outcome, 1, jackpotWin);
                    break;
            }
            return outcome;
        }

        /// <summary>The pot's share at this bet that a machine with one jackpot shows (UserInfoManager.GetSinglePot), over its bet lines.</summary>
        long SinglePot(long bet, int lines = 0)
        {
            return (long)(Pot * 0.49 * bet / (BetTable.Last() * (lines > 0 ? lines : Lines.Length)));
        }

        /// <summary>The pot of a machine with several jackpots as its meter of that index shows it at this bet (UserInfoManager.GetMultiPot).</summary>
        long MultiPot(long bet, int index)
        {
            return Convert.ToInt64(SinglePot(bet) * Math.Round((double)MultiPotRatio[index], 4)) + bet * MultiPotMin[index];
        }

        /// <summary>A jackpot of count symbols won, paid beside the lines, in the total win; the pot won starts again from nothing.</summary>
        void PayJackpot(SpinOutcome outcome, int count, long win)
        {
            Pot = 0;
            outcome.Own["jackpot_count"] = count;
            outcome.Own["jackpot_win"] = win;
            outcome.TotalWin += win;
        }

        /// <summary>
        /// GoldenTree's, GreatFortuneFirecracker's and FortuneLanternFestival's jackpot trigger: the debug panel's "Trigger" (2 in bits 8 to 11) lands a
        /// trigger on the middle cell, raising the trigger's level by one (the tree, the meter and the cake show it); their "Jackpot" (3)
        /// lands it raising the level to the top (GreatFortuneFirecrackerJackpotTrigger.MAXLEVEL 8, FortuneLanternFestivalPickCake.MAXLEVEL 9),
        /// which wins the pick mode (Spin). A pick mode (or extra pick mode) won empties it. Gives the level after this spin.
        /// </summary>
        public int Trigger(int level, int debug, SpinOutcome outcome)
        {
            int trigger = (debug >> 8) & 0xF;
            if (trigger == 2 || trigger == 3)
            {
                // The map's rows count from the bottom; FortuneLanternFestival's start with the hidden symbol below the rows (FortuneLanternFestivalReels.MySpecialNumber).
                var map = new int[Id == 18 ? RowCount + 1 : RowCount, ReelCount];
                map[map.GetLength(0) - 2, 2] = 1;
                level = trigger == 3 ? (Id == 18 ? 9 : 8) : level + 1;
                outcome.Own["trigger"] = new JObject { ["level"] = level, ["exp"] = level, ["map"] = JArray.FromObject(map) };
            }
            return outcome.Own["pick_mode"] != null || outcome.Own["extra_pick_mode"] != null ? 0 : level;
        }

        /// <summary>The triggers that charge LionDancing's red light to its top (LV1 to LV6, LDRedLight), winning its pick mode.</summary>
        public const int ChargeToPick = 5;

        /// <summary>
        /// LionDancing's jackpot trigger: the debug panel's "Trigger" (2) in the base game lands a trigger on the middle cell
        /// (trigger_bitmap, [row, reel] with rows from the bottom, LionDancingSlotManager.OnSpinRequestCallback), which fires
        /// to the red light and lights it one level up (LDRedLight.AddLight), charging it by one (charge_level). The trigger that
        /// charges it to ChargeToPick wins the pick mode (LDPickModeManager): the pot of the symbol under the trigger (its index
        /// mod 5: Mini to Mega, types 1 to 5), as its meter shows it (MultiPot), paid beside the total win as the client shows it
        /// (LionDancingSlotManager.ApplyFinalWin); its picks in order (map) give it a third time on the sixth pick, no other
        /// pot more than twice. A pick mode empties the charge. Gives the charge after this spin.
        /// </summary>
        public int Charge(int charge, int debug, long bet, bool freeSpin, SpinOutcome outcome)
        {
            if ((debug & 2) != 0 && !freeSpin)
            {
                var map = new int[RowCount, ReelCount];
                map[RowCount / 2, ReelCount / 2] = 1;
                outcome.Own["trigger_bitmap"] = JArray.FromObject(map);
                if (++charge >= ChargeToPick)
                {
                    int pot = SymbolAt(ReelCount / 2, outcome.ReelStop[ReelCount / 2], RowCount / 2) % 5 + 1;
                    outcome.PaidBeside = MultiPot(bet, pot - 1);
                    Pot = 0;
                    outcome.Own["pick_mode"] = new JObject { ["type"] = pot, ["coin"] = outcome.PaidBeside, ["map"] = JArray.FromObject(new[] { pot % 5 + 1, pot, (pot + 1) % 5 + 1, pot, pot % 5 + 1, pot }) };
                    charge = 0;
                }
            }
            outcome.Own["charge_level"] = charge;
            return charge;
        }

        /// <summary>The stage MonkeyKing's peaches drop at: ripe, the last of their four (MonkeyKingPeachs' Idle and Grow; MKPeach's FLOWER to PEACH3).</summary>
        public const int PeachRipe = 3;

        /// <summary>
        /// MonkeyKing's peaches in its free spins, one a reel, from the stages its bonus choice gave (peach_status): each spin grows
        /// every peach one stage (MonkeyKingSlotManager.FreeSpinPeach); a ripe one drops (peach_drop) and grows again from 0. It hits
        /// the cell of the first paid line on its reel (peach_hit_map, [row, reel] with rows from the bottom: MonkeyKingPeachs.DropPeachs
        /// drops row 0 to its bottom), none when no line reaches it. peach_tree: each peach's stage after the spin. Gives whether a
        /// peach hit, which multiplies the spin's win by the bonus choice's multiplier (MonkeyKingSlotManager.HitEventFreeMultiplier).
        /// </summary>
        public bool Peaches(int[] stages, SpinOutcome outcome)
        {
            var drop = new int[ReelCount];
            var hit = new int[RowCount, ReelCount];
            bool hits = false;
            for (int reel = 0; reel < ReelCount; reel++)
            {
                if (++stages[reel] < PeachRipe) continue;
                stages[reel] = 0;
                drop[reel] = 1;
                var paid = outcome.Paylines.FirstOrDefault(line => (int)line["count"] > reel);
                if (paid == null) continue;
                hit[RowCount - 1 - Lines[(int)paid["line"]][reel], reel] = 1;
                hits = true;
            }
            outcome.Own["peach_tree"] = JArray.FromObject(stages);
            outcome.Own["peach_drop"] = JArray.FromObject(drop);
            outcome.Own["peach_hit_map"] = JArray.FromObject(hit);
            return hits;
        }

        public const int FullMoonSpins = 2;

        /// <summary>
        /// FortuneFullmoonBridge's full moon: the debug panel's "FullMoon" (2) shows it outside the mode, which then lasts
        /// FullMoonSpins spins, the last one ending it. The queue count answered is the mode's spins left plus the one
        /// the client takes off on each answer (FortuneFullmoonBridgeSlotManager.OnSpinRequestCallback). Free spins leave the
        /// count alone, as the client ends the mode on its normal spins only (SetHitEvent). Free spins won
        /// in the mode spin the full moon roulette twice (FortuneFullmoonBridgeRouletteManager.SpinMaster: two stops), on its
        /// doubled multipliers, which add up. Gives the spins left after this one.
        /// </summary>
        public int FullMoon(int spinsLeft, int debug, bool freeSpin, SpinOutcome outcome, Random random)
        {
            bool show = !freeSpin && spinsLeft == 0 && (debug & 2) != 0;
            bool inMode = spinsLeft > 0;
            if (show) spinsLeft = FullMoonSpins;
            else if (inMode && !freeSpin) spinsLeft--;
            outcome.Own["ShowFullMoon"] = show;
            outcome.Own["EndFullMoon"] = inMode && spinsLeft == 0;
            outcome.Own["FullMoonQueueRemaingCount"] = show || inMode ? spinsLeft + 1 : 0;
            if (inMode && outcome.Own["BonusMultiplier"] != null)
            {
                int second = random.Next(FullmoonBridgeMultipliers.Length);
                ((JArray)outcome.Own["BonusMultiplierList"]).Add(second);
                outcome.Own["BonusMultiplier"] = ((int)outcome.Own["BonusMultiplier"] + FullmoonBridgeMultipliers[second]) * 2;
            }
            return spinsLeft;
        }

        /// <summary>
        /// SweetieGangxi's jackpot: a spin after one that made it ready (jackpot_ready) wins it when a head stops on marble 3 or 15 again:
        /// the pot's share at the bet as the client shows it (SweetieGangxiSlotManager.UpdateOnProgressive, UserInfoManager.GetSinglePot
        /// over its 81 bet lines, GangXiSlotBet.SetBetTable), paid beside the total win (SweetieGangxiSlotManager.ApplyCoinJackpotGangxi).
        /// Gives whether the jackpot is ready after this spin (a jackpot won empties it).
        /// </summary>
        public bool GangxiJackpot(bool ready, long bet, SpinOutcome outcome)
        {
            if (!ready || !outcome.ReelStop.Any(head => GangxiJackpotMarbles.Contains(head))) return (bool)outcome.Own["jackpot_ready"];
            long jackpot = SinglePot(bet, 81);
            Pot = 0;
            outcome.Own["jackpot_count"] = 1;
            outcome.Own["jackpot_win"] = jackpot;
            outcome.PaidBeside = jackpot;
            outcome.Own["jackpot_ready"] = false;
            return false;
        }

        public const int PickRespins = 3;

        /// <summary>
        /// FortunePhoenix's respin, its maps [row, reel] as FortunePhoenixSlotManager reads them. Outside it, each respin symbol shown
        /// is worth 10 x its reel's number (1 to 5) line bets (Normal_ratio); three or more on a row (the first such) start it: they
        /// close up toward the row's longest run (the one nearest the middle, then the left; FortunePhoenixOverlayManager.SetGap), locked
        /// and linked, and give as many respins; the debug panel's Grand, Major, Minor and Mini (1 to 4 in bits 4 to 7) make the first
        /// of them that jackpot (types 4 to 1), worth the pot its meter shows (type 1 the first, Mini). Free spins won outside free spins offer instead the pick's
        /// respin (SelectBonus): PickRespins respins from three linked respin symbols in the middle of the middle row. Each respin locks
        /// the respin symbols it lands; those side by side or one above the other with a linked one are linked too. The last respin,
        /// or one linking all fifteen cells (which doubles every ratio), pays each linked symbol its ratio x the line bet and its
        /// jackpot (RespinWin, the total win). Gives the respin in play (or offered) after this spin, or null.
        /// </summary>
        public PhoenixRespin Respin(PhoenixRespin respin, long bet, int debug, bool freeSpin, SpinOutcome outcome)
        {
            var shown = new int[RowCount, ReelCount];
            var ratio = new int[RowCount, ReelCount];
            for (int row = 0; row < RowCount; row++)
                for (int reel = 0; reel < ReelCount; reel++)
                    if (SymbolAt(reel, outcome.ReelStop[reel], row) == RespinSymbol) { shown[row, reel] = 1; ratio[row, reel] = 10 * (reel + 1); }
            bool inRespin = respin != null && respin.Left > 0;
            if (!inRespin)
            {
                outcome.Own["Normal_IsRespinSymbol"] = JArray.FromObject(shown);
                outcome.Own["Normal_ratio"] = JArray.FromObject(ratio);
                // A reel spins long once the reels before it show two respin symbols on a row (FortunePhoenixSlotMachine.ReelEnd).
                outcome.Own["RespinSpeedReel"] = JArray.FromObject(Enumerable.Range(0, ReelCount).Select(reel =>
                    Enumerable.Range(0, RowCount).Any(row => Enumerable.Range(0, reel).Count(before => shown[row, before] > 0) == 2) ? 1 : 0));
                if (freeSpin) return null;
                respin = new PhoenixRespin { LineBet = Math.Max(1, bet / Lines.Length) };
                int line = Enumerable.Range(0, RowCount).FirstOrDefault(row => Enumerable.Range(0, ReelCount).Count(reel => shown[row, reel] > 0) >= 3, -1);
                if (line >= 0)
                {
                    var at = Enumerable.Range(0, ReelCount).Where(reel => shown[line, reel] > 0).ToArray();
                    // The longest run of them, the one nearest the middle of equal ones (then the left).
                    int first = 0, length = 0;
                    for (int start = 0; start < at.Length; start++)
                    {
                        int end = start;
                        while (end + 1 < at.Length && at[end + 1] == at[end] + 1) end++;
                        if (end - start + 1 > length || end - start + 1 == length && Math.Abs(at[start] + at[end] - 4) < Math.Abs(at[first] + at[first + length - 1] - 4)) { first = start; length = end - start + 1; }
                    }
                    int jackpot = debug > 0 ? (debug >> 4) & 0xF : 0;
                    var types = new int[RowCount, ReelCount];
                    for (int symbol = 0; symbol < at.Length; symbol++)
                    {
                        int cell = at[first] - first + symbol;
                        respin.Locked[line, cell] = respin.Linked[line, cell] = 1;
                        respin.Ratio[line, cell] = ratio[line, at[symbol]];
                        if (symbol > 0 || jackpot < 1 || jackpot > 4) continue;
                        respin.JackpotType[line, cell] = types[line, at[symbol]] = 5 - jackpot;
                        respin.JackpotWin[line, cell] = MultiPot(bet, 4 - jackpot);
                    }
                    outcome.Own["Normal_JackpotType"] = JArray.FromObject(types);
                    respin.Left = at.Length;
                    // The respin is played instead of any free spins won.
                    outcome.NewFreeSpins = 0;
                }
                else if (outcome.NewFreeSpins > 0)
                {
                    for (int reel = 1; reel <= 3; reel++) { respin.Locked[1, reel] = respin.Linked[1, reel] = 1; respin.Ratio[1, reel] = 10 * (reel + 1); }
                }
                else return null;
                respin.Answer(outcome, respin.Linked);
                return respin;
            }
            // A respin pays nothing else.
            outcome.Paylines.Clear();
            outcome.TotalWin = outcome.ScatterCount = outcome.NewFreeSpins = 0;
            var linkedBefore = (int[,])respin.Linked.Clone();
            for (int row = 0; row < RowCount; row++)
                for (int reel = 0; reel < ReelCount; reel++)
                    if (shown[row, reel] > 0 && respin.Locked[row, reel] == 0) { respin.Locked[row, reel] = 1; respin.Ratio[row, reel] = ratio[row, reel]; }
            for (bool grew = true; grew;)
            {
                grew = false;
                for (int row = 0; row < RowCount; row++)
                    for (int reel = 0; reel < ReelCount; reel++)
                        if (respin.Locked[row, reel] > 0 && respin.Linked[row, reel] == 0
                            && (row > 0 && respin.Linked[row - 1, reel] > 0 || row < RowCount - 1 && respin.Linked[row + 1, reel] > 0
                                || reel > 0 && respin.Linked[row, reel - 1] > 0 || reel < ReelCount - 1 && respin.Linked[row, reel + 1] > 0))
                        {
                            respin.Linked[row, reel] = 1;
                            grew = true;
                        }
            }
            var newLink = new int[RowCount, ReelCount];
            for (int row = 0; row < RowCount; row++)
                for (int reel = 0; reel < ReelCount; reel++)
                    newLink[row, reel] = respin.Linked[row, reel] - linkedBefore[row, reel];
            respin.Left--;
            bool fill = respin.Linked.Cast<int>().All(link => link > 0);
            outcome.Own["Respin_Fill"] = fill;
            if (fill)
            {
                outcome.Own["Respin_FillRatio"] = JArray.FromObject(respin.Ratio);
                for (int row = 0; row < RowCount; row++)
                    for (int reel = 0; reel < ReelCount; reel++)
                        respin.Ratio[row, reel] *= 2;
                respin.Left = 0;
            }
            respin.Answer(outcome, newLink);
            if (respin.Left > 0) return respin;
            long respinWin = 0;
            for (int row = 0; row < RowCount; row++)
                for (int reel = 0; reel < ReelCount; reel++)
                    if (respin.Linked[row, reel] > 0) respinWin += respin.Ratio[row, reel] * respin.LineBet + respin.JackpotWin[row, reel];
            if (respin.JackpotWin.Cast<long>().Any(win => win > 0)) Pot = 0;
            outcome.Own["RespinWin"] = respinWin;
            outcome.TotalWin = respinWin;
            return null;
        }

        /// <summary>
        /// Whether the slot debug panel's spin type asks for free spins: its lowest bit, or the machine's
        /// own scatter choices (those whose other choices are plain codes: FortuneIngots, MonkeyKing, Panda, GoldenDragon, DragonBall;
        /// BeautifulGoddess's Scatter3 to 5, FortuneLanternFestival's Scatter3 to 5, GoldenFrog's and FortunePhoenix's Scatter);
        /// SweetieGangxi's and FortuneDragonJackpot's choices are other features.
        /// </summary>
        bool DebugFreeSpins(int debug)
        {
            switch (Id)
            {
                case 1:
                case 5:
                case 7: return debug == 1;
                // MonkeyKing's ExtraD and ExtraR (1, 2) enter the bonus as its Scatter does (MonkeyKingPrizeManager.IsPrizeScatter).
                case 3: return debug >= 1 && debug <= 3;
                // GoldenDragon's X5, X10 and X20: free spins, its scatters' multiplier beside them.
                case 6: return debug >= 1 && debug <= 3;
                case 11: return debug >= 3 && debug <= 5;
                case 18: return (debug & 3) != 0;
                case 16:
                case 20: return (debug & 0xF) == 1;
                case 12:
                case 13: return false;
                default: return (debug & 1) != 0;
            }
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
                    result["extra_type"] = -1; // MKGameMode.EXTRA_BONUS_MODE.NONE
                    result["peach_tree"] = JArray.FromObject(none);
                    result["peach_drop"] = JArray.FromObject(none);
                    result["peach_hit_map"] = JArray.FromObject(new int[RowCount, ReelCount]);
                    result["wild_exp_map"] = JArray.FromObject(new int[RowCount, ReelCount]);
                    result["reel_stop2"] = 0;
                    break;
                case 4:
                    // LionDancing: no trigger ([row, reel]), no crackers, no pick mode.
                    result["trigger_bitmap"] = JArray.FromObject(new int[RowCount, ReelCount]);
                    result["fire_cracker"] = JArray.FromObject(none);
                    result["charge_level"] = 0;
                    result["pick_mode"] = new JObject { ["type"] = 0, ["coin"] = 0, ["map"] = new JArray() };
                    break;
                case 7:
                    // DragonBall reads the first row of the overlay, one entry a reel.
                    result["overlay"] = JArray.FromObject(new int[RowCount, ReelCount]);
                    break;
                case 9:
                    result["overlay"] = JArray.FromObject(new int[RowCount, ReelCount]);
                    break;
                case 11:
                    // BeautifulGoddess: no wild overlay ([row, reel]), which its free spins read.
                    result["overlay"] = JArray.FromObject(new int[RowCount, ReelCount]);
                    break;
                case 12:
                    // SweetieGangxi: both credit wheels stop on their first ratio (the Player's SlotScene holds 1, 2, 5).
                    result["group_left"] = 1;
                    result["group_right"] = 1;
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
                case 10:
                    result["multi_reel"] = false;
                    result["multi_reel_index"] = 0;
                    result["multi_reel_bitmap"] = JArray.FromObject(new int[RowCount]);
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

    /// <summary>FortunePhoenix's respin in play: the respins left, the line bet it pays at, and each cell's ([row, reel]) respin symbol locked, link, ratio and jackpot.</summary>
    public class PhoenixRespin
    {
        public int Left;
        public long LineBet;
        public int[,] Locked = new int[3, 5];
        public int[,] Linked = new int[3, 5];
        public int[,] Ratio = new int[3, 5];
        public int[,] JackpotType = new int[3, 5];
        public long[,] JackpotWin = new long[3, 5];

        /// <summary>The respin's fields of a spin answer (FortunePhoenixSlotManager.DoRespinSetup), with the cells this spin linked.</summary>
        public void Answer(SpinOutcome outcome, int[,] newLink)
        {
            outcome.Own["RemainingRespinCount"] = Left;
            outcome.Own["Respin_IsRespinSymbol"] = JArray.FromObject(Locked);
            outcome.Own["Respin_IsLink"] = JArray.FromObject(Linked);
            outcome.Own["Respin_IsNewLink"] = JArray.FromObject(newLink);
            outcome.Own["Respin_ratio"] = JArray.FromObject(Ratio);
            outcome.Own["Respin_JackpotType"] = JArray.FromObject(JackpotType);
            outcome.Own["Respin_JackpotWin"] = JArray.FromObject(JackpotWin);
        }
    }

    public class SpinOutcome
    {
        public int[] ReelStop;
        public List<JObject> Paylines = new List<JObject>();
        public long TotalWin;
        public int ScatterCount;
        public int NewFreeSpins;
        /// <summary>Coins won beside the total win the answer tells.</summary>
        public long PaidBeside;
        /// <summary>The reel stops a respin won holds (-1 for a reel that spins), or null.</summary>
        public int[] Held;
        /// <summary>The machine's own fields of a feature the spin triggered.</summary>
        public JObject Own = new JObject();
    }
}
