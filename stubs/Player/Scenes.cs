// Stand-in of the game's Unity scenes (Intro, Common, Lobby, SlotScene): each builder makes the scene's
// root objects with the components and the Inspector values the scene would hold. What the code takes from a
// prefab that is not here stays a blank placeholder of the Unity stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using RenbeVik.InfinityScrollView;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Scenes
    {
        /// <summary>Registers the scene builders in build order: Intro is index 0.</summary>
        public static void Register()
        {
            StandIn.RegisterScene("Intro", Intro);
            StandIn.RegisterScene("Common", Common);
            StandIn.RegisterScene("Lobby", Lobby);
            StandIn.RegisterScene("SlotScene", SlotScene);
            Prefabs.Register();
        }

        static void Intro()
        {
            var canvas = Make("Canvas", null, false);
            var login = Add<Login>(canvas);
            login.Canvas = Add<Canvas>(canvas);
            Add<Slider>(Make("Slider", canvas, false));
            Add<Text>(Make("Text", canvas, false));
            login.txtVersion = Add<Text>(Make("Version", canvas));
            login.trTitle = Make("Title", canvas).transform;
            Add<TitleController>(login.trTitle.gameObject);
            Add<UserInfoManager>(Make("UserInfoManager"));
            canvas.SetActive(true);
        }

        static void Common()
        {
            var camera = Make("Main Camera");
            camera.tag = "MainCamera";
            Add<Camera>(camera);

            var game = Make("GameManager", null, false);
            var manager = Add<GameManager>(game);
            Make("Message", game, false);
            var noticeBar = Make("NoticeBar", game, false);
            Set(manager, "noticeBar", noticeBar);
            Set(manager, "noticeText", Add<Text>(Make("Text", noticeBar)));
            manager.Players = Enumerable.Range(1, 4).Select(i =>
            {
                var player = Make("Player" + i, game);
                Make("profile", player);
                Add<InSlotPlayer>(player);
                return player;
            }).ToArray();
            Add<Text>(Make("Text", manager.MessageCount = Make("MessageCount", game, false)));

            var piggy = Make("PiggybankState", game);
            Add<Animator>(piggy);
            manager.PiggybankState = Add<PiggybankState>(piggy);
            Set(manager.PiggybankState, "Piggy", Add<Image>(Make("piggyimg", piggy)));
            Set(manager.PiggybankState, "GuageText", Add<Text>(Make("GuageText", piggy)));
            Set(manager.PiggybankState, "GuageBar", Add<Image>(Make("GuageBar", piggy)));
            Set(manager.PiggybankState, "piggyimg", new[] { "piggy_normal", "piggy_gold" }.Select(name => Resources.Load<Sprite>(name)).ToArray());

            var profilePanel = Make("Profile", game, false);
            var profile = Add<Profile>(profilePanel);
            profile.TextCoin = Add<Text>(Make("Coin", profilePanel));
            profile.Level = Add<Text>(Make("Level", profilePanel));
            Make("My profile", profilePanel);
            profile.ExpObject = Children(profilePanel, "Exp", 2);
            profile.ExpGaugeEffect = Children(profilePanel, "ExpGaugeEffect", 2);
            profile.ExpGaugeUpEffect = Children(profilePanel, "ExpGaugeUpEffect", 2);
            profile.ExpBar = Children(profilePanel, "ExpBar", 2).Select(Add<Image>).ToArray();
            var saleTexts = Make("SaleEffect", profilePanel);
            foreach (var language in new[] { "EN", "TW", "CN" }) Make("TEXT_" + language, saleTexts);
            Set(profile, "profileSaleEff", saleTexts.transform);
            profile.tmLobby = Make("LobbyButton", profilePanel).transform;
            profile.btnLobby = Add<Button>(profile.tmLobby.gameObject);

            var social = Make("Social", game, false);
            Add<Social>(social);
            var messageButton = Make("MessageButton", game, false);
            Add<MessageButton>(messageButton);
            var win = Make("WinManager", null, false);
            Add<Animator>(win);
            Add<WinManager>(win);
            foreach (var panel in new[] { profilePanel, social, messageButton, game, win }) panel.SetActive(true);
            // the EventSystem a UI scene holds; a click selects the clicked object in it (UIPopup_Lottery reads it).
            Add<UnityEngine.EventSystems.EventSystem>(Make("EventSystem"));
        }

        static void Lobby()
        {
            var lobby = Make("Lobby", null, false);
            var logic = Add<LobbyLogic>(lobby);
            Set(logic, "tmLobbyBG", Make("LobbyBG", lobby).transform);
            logic.NormalScrollView = ScrollView(lobby, "NormalScrollView", "SlotGames", out logic.NormalSlotGamesTransform);
            logic.HighLimitScrollView = ScrollView(lobby, "HighLimitScrollView", "HighLimitSlotGames", out logic.HighLimitSlotGamesTransform);
            var friends = Make("FriendScrollView", lobby);
            Add<ScrollRect>(friends).content = (RectTransform)Make("Content", friends).transform;
            var infinity = Add<InfinityScrollView>(friends);
            infinity.item = Resources.Load<GameObject>("Item_LobbyFriend").GetComponent<Item_LobbyFriend>(); // a prefab: a blank placeholder
            logic._NormalInfinityscrollView = logic._HighLimitInfinityscrollView = infinity;
            logic._NormaltmProfileParent = friends.GetComponent<ScrollRect>().content; // where the player rows are
            logic.AniEnterHiLimit = Add<Animator>(Make("EnterHighLimit", lobby, false));
            logic.txtFriend = Make("FriendText", lobby, false);
            lobby.SetActive(true);
        }

        static Transform ScrollView(GameObject lobby, string name, string slots, out RectTransform slotParent)
        {
            var view = Make(name, lobby);
            var content = Make("Content", view);
            Add<ScrollRect>(view).content = (RectTransform)content.transform;
            slotParent = (RectTransform)Make(slots, content).transform;
            return view.transform;
        }

        /// <summary>
        /// Each machine as its slot prefab holds it: the slot id, then the slot manager, machine, reel and symbol
        /// classes; after ';' the other managers on the slot; after a second ';' the slot UI classes
        /// (BaseSlotUI, SlotBet, SpinButton and WinCoin unless given). Every machine shows 5 reels of 3 rows
        /// (one hidden symbol above and below) of the server's 10 symbols.
        /// </summary>
        static readonly string[] Machines =
        {
            "1 FortuneIngotsSlotManager FortuneIngotsSlotMachine FortuneIngotsReel FortuneIngotsSymbol; FortuneIngotsPrizeManager FortuneIngotsJackpotManager FortuneIngotsFreeSpinManager JackpotManager",
            "2 RedWallSlotManager RedWallSlotMachine RedWallReel RedWallSymbols; RedWallPrizeManager RedWallFreeSpinManager RedWallMultiHitManager RWWildLayerManager RWOverlayPrizeManager RWDisplaySymbolManager JackpotManager",
            "3 MonkeyKingSlotManager MonkeyKingSlotMachine MonkeyKingReel MonkeyKingSymbols; MonkeyKingPrizeManager MonkeyKingFreeSpinManager MonkeyKingBonusSelectManager MonkeyKingExpWildManager MonkeyKingPeachManager MKMultiHitManager MKPeachManager MKGameMode JackpotManager",
            "4 LionDancingSlotManager LionDancingSlotMachine LionDancingReels LionDancingSymbols; BasePrizeManager LDJackpotManager LionDancingFreeSpinManager LionDancingFreeFireManager LDEffectManager LDFireworkCrackerManager LDJackpotTriggerManager LDPickModeManager LDRedLight LDRedLightStage",
            "5 PandaSlotManager PandaSlotMachine PandaReel PandaSymbols; PandaPrizeManager PandaFreeSpinManager PandaExpWildManager PandaExtraManager PandaGameMode",
            "6 GoldenDragonSlotManager GoldenDragonSlotMachine GoldenDragonReels GoldenDragonSymbols; GoldenDragonPrizeManager GoldenDragonFreespinManager GDMultiHitManager JackpotManager",
            "7 DragonBallSlotManager DragonBallSlotMachine DragonBallReels DragonBallSymbols; DragonBallPrizeManager DragonBallJackPotManager DragonBallRespinManager DBFreeSpinManager DBJackpotManager",
            "8 FortuneCashSlotManager FortuneCashSlotMachine FortuneCashReels FortuneCashSymbol; FortuneCashPrizeManager FortuneCashJackpotManager FortuneCashPopupManager; MultipleSlotUI MultiSlotBet SpinButton WinCoin",
            "9 CutieCatSlotManager CutieCatSlotMachine CutieCatReel CutieCatSymbol; CutieCatPrizeManager CutieCatJackpotManager CutieCatPopupManager",
            "10 GreatFortunePondSlotManager GreatFortunePondSlotMachine GreatFortunePondReels GreatFortunePondMultiSymbol; GreatFortunePondPrizeManager GreatFortunePondJackpotManager GreatFortunePondFreeSpinManager GreatFortunePondMultitextManager GreatFortunePondPayLineManager",
            "11 BeautifulGoddessSlotManager BeautifulGoddessSlotMachine BeautifulGoddessReelsFast BeautifulGoddessSymbol; BeautifulGoddessPrizeManager BeautifulGoddessJackpotManager BeautifulGoddessFreeSpinManager BeartifulGoddessOverlayManager",
            "12 SweetieGangxiSlotManager SweetieGangxiSlotMachine SweetieGangxiReels SweetieGangxiSymbols; SweetieGangxiPrizeManager SweetieGangxiJackpotManager SweetieGangxiCreditsManager SweetieGangxiCreditSlotManager JackpotManager; MultipleSlotUI GangXiSlotBet GangxiSpinButton GangXiWinCoin",
            "13 FortuneDragonJackpotSlotManager FortuneDragonJackpotSlotMachine FortuneDragonJackpotReels FortuneDragonJackpotSymbol; FortuneDragonJackpotPrizeManager FortuneDragonJackpotJackpotManager JackpotManager; FortuneDragonJackpotSlotUI FortuneDragonJackpotSlotBet FortuneDragonJackpotSpinButton FortuneDragonJackpotWinCoin",
            "15 GoldenTreeSlotManager GoldenTreeSlotMachine GoldenTreeReel GoldenTreeSymbol; GoldenTreePrizeManager GoldenTreeJackpotManager GoldenTreeFreespinManager",
            "16 FortunePhoenixSlotManager FortunePhoenixSlotMachine FortunePhoenixReels FortunePhoenixSymbols; FortunePhoenixPrizeManager FortunePhoenixJackpotManager FortunePhoenixFreespinManager FortunePhoenixRespinManager FortunePhoenixWildManager FortunePhoenixOverlayManager FortunePhoenixLockLineManager FortunePhoenixJackpotPopupManager",
            "17 GreatFortuneFirecrackerSlotManager GreatFortuneFirecrackerSlotMachine GreatFortuneFirecrackerReel GreatFortuneFirecrackerSymbol; GreatFortuneFirecrackerPrizeManager GreatFortuneFirecrackerJackpotManager GreatFortuneFirecrackerFreeSpinManager GreatFortuneFirecrackerJackpotTrigger",
            "18 FortuneLanternFestivalSlotManager FortuneLanternFestivalSlotMachine FortuneLanternFestivalReels FortuneLanternFestivalSymbols; FortuneLanternFestivalPrizeManager FortuneLanternFestivalJackpotManager FortuneLanternFestivalFreeSpinManager FortuneLanternFestivalLanternManager FortuneLanternFestivalMultitextManager FortuneLanternFestivalPickCake",
            "20 GoldenFrogSlotManager GoldenFrogSlotMachine GoldenFrogReels GoldenFrogSymbols; GoldenFrogPrizeManager GoldenFrogJackpotManager GoldenFrogFreeSpinManager GoldenFrogPopupManager GoldenFrogStackReelManager",
            "22 FortuneFullmoonBridgeSlotManager FortuneFullmoonBridgeSlotMachine FortuneFullmoonBridgeReels FortuneFullmoonBridgeSymbols; FortuneFullmoonBridgePrizeManager FortuneFullmoonBridgeFreeSpinManager FortuneFullmoonBridgeRouletteManager FortuneFullmoonBridgeStackReelManager FortuneFullmoonBridgeMultiTextManager FortuneFullmoonBridgeBackgroundController",
        };
        const int ReelCount = 5, RowCount = 3, HiddenRows = 1, SymbolCount = 10;

        /// <summary>What a machine's prefab holds beside the table's parts: its templates' children.</summary>
        static readonly Dictionary<int, Action<GameObject>> MachineParts = new Dictionary<int, Action<GameObject>>
        {
            // Panda: the extra-reel effect (one a reel) holds its red and green delay and no-prize animations.
            [5] = slot =>
            {
                var effect = slot.GetComponent<PandaSlotMachine>().extraEffect = Add<PandaExtraEffect>(Make("extraEffect", slot, false));
                effect.ExtraDelayAni = Children(effect.gameObject, "ExtraDelayAni", 2);
                effect.ExtraNonPrize = Children(effect.gameObject, "ExtraNonPrize", 2);
                // The free spins' scatter animation of each scatter row, green then red.
                Set(slot.GetComponentInChildren<PandaFreeSpinManager>(true), "freeSpinMainAni", Children(slot.GetComponentInChildren<PandaFreeSpinManager>(true).gameObject, "FreeSpinMainAni", 8));
                // The free spins' win board, hidden until it shows 8 s of their exit (PandaSlotManager.StartFreeEnd).
                Set(slot.GetComponentInChildren<PandaFreeSpinManager>(true), "freeSpinWinBoard", Children(slot.GetComponentInChildren<PandaFreeSpinManager>(true).gameObject, "FreeSpinWinBoard", 2, false));
                slot.GetComponent<PandaSlotManager>().PandaFreeExitTime = 8f;
                // The free spins' backgrounds: the base one, green, red.
                Set(slot.GetComponent<PandaSlotManager>(), "freeSpinBG", Children(slot, "FreeSpinBG", 3));
                // Its scatter is symbol 200 (PandaReel), the symbol's eleventh (PandaSymbols.HideScatter).
                var symbol = slot.GetComponent<BaseSlotMachine>().symbolObject;
                AddArt(symbol, 200);
                // The bamboo pieces an extra reel's rows turn to, green 21 to 24 and red 31 to 34 (PandaSlotMachine.ExpandExtra), its bonus
                // symbol 11, and the pieces an expanded wild's rows turn to, 111 to 114 (PandaSlotMachine.ExpandWild).
                AddArt(symbol, 21, 22, 23, 24, 31, 32, 33, 34, 11, 111, 112, 113, 114);
                // The big bamboo of 3 to 5 extra reels, red then green (PandaSymbols.BigBamboo).
                ((PandaSymbols)symbol).BigBambooAni = Children(symbol.gameObject, "BigBambooAni", 6, false);
                // The expanded wild's animation, and a bonus reel's animations and no-prize looks from each row its bonus symbol stands on, red then green (PandaSymbols.Bonus).
                ((PandaSymbols)symbol).WildExpAni = new[] { Make("WildExpAni", symbol.gameObject, false) };
                ((PandaSymbols)symbol).BonusAni = Children(symbol.gameObject, "BonusAni", 8, false);
                ((PandaSymbols)symbol).RBonusNonPrize = Children(symbol.gameObject, "RBonusNonPrize", 4, false);
                ((PandaSymbols)symbol).GBonusNonPrize = Children(symbol.gameObject, "GBonusNonPrize", 4, false);
            },
            // FortuneIngots: the five jackpot counters, and the free spins' intro, playing, three increase and three end panels and texts.
            [1] = slot =>
            {
                slot.GetComponent<FortuneIngotsSlotManager>().JackpotText = Children(slot, "JackpotText", 5).Select(Add<TMPro.TextMeshPro>).ToArray();
                var freeSpins = slot.GetComponentInChildren<FortuneIngotsFreeSpinManager>(true);
                freeSpins.freeSpinIntroObj = Make("Intro", freeSpins.gameObject, false);
                freeSpins.freeSpinPlayingObj = Make("Playing", freeSpins.gameObject, false);
                freeSpins.freeSpinIncreaseObj = Children(freeSpins.gameObject, "Increase", 3);
                freeSpins.freeSpinEndObj = Children(freeSpins.gameObject, "End", 3);
                freeSpins.freeSpinsText = Add<TextMesh>(Make("FreeSpins", freeSpins.gameObject, false));
                freeSpins.freeSpinsPlayedText = Add<TextMesh>(Make("FreeSpinsPlayed", freeSpins.gameObject, false));
                var resultScore = Make("ResultScore", freeSpins.gameObject, false);
                Add<TextMesh>(resultScore);
                freeSpins.resultScoreText = Add<TextMeshFitter>(resultScore);
                slot.GetComponent<FortuneIngotsSlotManager>().freeManager = freeSpins;
                // The jackpot's panel of each count of symbols (5 to 9), and the common jackpot overlays.
                var jackpots = slot.GetComponentInChildren<FortuneIngotsJackpotManager>(true);
                Set(jackpots, "jackpotWinObj", Children(jackpots.gameObject, "JackpotWin", 5));
                var overlays = slot.GetComponentInChildren<JackpotManager>(true);
                Set(overlays, "jackpotUI", Make("JackpotUI", overlays.gameObject));
                Set(overlays, "multipotUI", Make("MultipotUI", overlays.gameObject));
                foreach (var text in new[] { "jackpotUIText", "multipotUIText", "multipotUINumText" })
                    Set(overlays, text, Add<TMPro.TextMeshProUGUI>(Make(text, overlays.gameObject)));
            },
            // GoldenDragon: the dragon balls counting scatters (one a reel), and the two-reel bonus slot of free spins and multiplier.
            [6] = slot =>
            {
                var machine = slot.GetComponent<BaseSlotMachine>();
                // Its scatter is symbol 200 (GoldenDragonSlotManager.OnReelDown), whose multipliers x5, x10 and x20 show on it (GoldenDragonSymbols.PrizeScatterMulty),
                // and its wild 100, shown in free spins as 101 to 104 with its multiplier x2 to x5 (GoldenDragonSymbols.WildMulty).
                var symbol = (GoldenDragonSymbols)machine.symbolObject;
                AddArt(symbol, 200, 100, 101, 102, 103, 104);
                symbol.ScatterMultiplier = new[] { 5, 10, 20 }.Select(multiplier => Make("ScatterMultiplierX" + multiplier, symbol.gameObject, false)).ToArray();
                // The scatter multiplier's count from the lines' win up to the total shows 2 s (GoldenDragonSlotManager.HitEventMultiplier).
                Set(slot.GetComponent<GoldenDragonSlotManager>(), "m_ScatterAllWinTimer", 2f);
                var balls = Add<GoldenDragonBalls>(Make("GoldenDragonBalls", slot));
                balls.MyBalls = Children(balls.gameObject, "Ball", ReelCount).Select(ball => new GoldenDragonBalls.BallInfo
                {
                    IdleBall = Make("Idle", ball),
                    AniBall = Make("Ani", ball, false),
                    HoldBall = Make("Hold", ball, false),
                }).ToArray();
                var bonus = Add<GoldenDragonBonusSlot>(Make("GoldenDragonBonusSlot", slot));
                Set(slot.GetComponent<GoldenDragonSlotManager>(), "m_BonusSlot", bonus);
                bonus.colsNum = machine.colsNum;
                bonus.symbolObject = new[] { machine.symbolObject, machine.symbolObject };
                bonus.startCurve = machine.startCurve;
                bonus.endCurve = machine.endCurve;
                bonus.loopSpeed = machine.loopSpeed;
                bonus.reelStopTimeTerm = machine.reelStopTimeTerm;
                Set(bonus, "HeightTerm", machine.heightInterval);
                bonus.reels = Children(bonus.gameObject, "BonusReel", 2).Select(Add<GoldenDragonBonusReel>).ToArray();
                bonus.BonusSlotMachine = Make("BonusSlotMachine", bonus.gameObject);
                // The bonus intro: its animator's "Start" trigger plays the intro, whose clip ends with the event that starts
                // the bonus spin (GoldendragonBonusAnimTrigger.EndAnimShown, beside the animator).
                var show = Add<Animator>(Make("Show", bonus.gameObject, false));
                show.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("GoldenDragonBonusShow");
                show.Play("Start");
                var intro = show.GetCurrentAnimatorClipInfo(0)[0].clip;
                intro.AddEvent(new AnimationEvent { functionName = "EndAnimShown", time = intro.length });
                Set(Add<GoldendragonBonusAnimTrigger>(show.gameObject), "m_BonusSlot", bonus);
                bonus.ShowObj = show.gameObject;
                bonus.ResultObj = Add<Animator>(Make("Result", bonus.gameObject, false)).gameObject;
                Set(bonus, "ResultScore", Add<TMPro.TextMeshPro>(Make("ResultScore", bonus.gameObject)));
                // A drawn line for each of the server's paylines (its rows and two diagonals).
                var lines = Make("GDPayLineRenderer", slot, false);
                foreach (var line in Children(lines, "PayLine", RowCount + 2)) { Add<LineRenderer>(line); line.SetActive(false); }
                Add<GDPayLineRenderer>(lines);
                lines.SetActive(true);
            },
            // DragonBall: the reel's four background animations, used in turn by reel.
            // DragonBall: nine reels of one symbol each in a three by three grid (DragonBallSlotMachine.InitSlotMachine).
            [7] = slot =>
            {
                var machine = slot.GetComponent<BaseSlotMachine>();
                machine.rowNum = 9;
                machine.colsNum = 1;
                Set(machine.reelObject, "m_AnimController", Enumerable.Range(0, 4).Select(i => Resources.Load<RuntimeAnimatorController>("ReelAnim" + i)).ToArray());
                // A drawn line for the server's one payline through the grid.
                var lines = Make("DBPayLineRenderer", slot, false);
                Add<LineRenderer>(Make("PayLine", lines, false));
                Add<DBPayLineRenderer>(lines);
                lines.SetActive(true);
                // Each symbol's looks while a respin holds its reel (its scatter 200 too).
                var symbol = (DragonBallSymbols)machine.symbolObject;
                symbol.RespinSymbols = symbol.symbolInfo.Select(info => info.symbolIndex).Select(index => new DragonBallSymbols.RespinSymbolInfo
                {
                    RelatedIndex = index,
                    RealIndex = index,
                    RespinLock = Make("RespinLock" + index, symbol.gameObject, false),
                    RespinIdle = Make("RespinIdle" + index, symbol.gameObject, false),
                    RespinHit = Make("RespinHit" + index, symbol.gameObject, false),
                }).ToArray();
                // Its scatter's locked look in the free spins, symbol 256 (DragonBallSymbols.ScatterLock).
                AddArt(symbol, 256);
                // The jackpot popups of five to nine symbols, their win panels and the win's text.
                var jackpots = slot.GetComponentInChildren<DBJackpotManager>(true);
                foreach (int count in Enumerable.Range(5, 5)) Set(jackpots, "jackpot" + count, Make("Jackpot" + count, jackpots.gameObject, false));
                Set(jackpots, "jackpotWinObj", Children(jackpots.gameObject, "JackpotWin", 5));
                Set(jackpots, "jacktpotWinText", Add<TMPro.TextMeshPro>(Make("JackpotWinText", jackpots.gameObject, false)));
            },
            // RedWall: the wild layer's fifteen cells, empty until a wild is made on one, and its wild, symbol 100.
            [2] = slot =>
            {
                slot.GetComponentInChildren<RWWildLayerManager>(true).wildSymbols = new RWWildSymbol[RowCount * ReelCount];
                var symbol = slot.GetComponent<BaseSlotMachine>().symbolObject;
                AddArt(symbol, 100);
            },
            // GreatFortunePond: the multiplier reel beside the reels, of the machine's symbols and curves.
            [10] = slot =>
            {
                var machine = slot.GetComponent<BaseSlotMachine>();
                var multi = Add<GreatFortunePondMultiSlot>(Make("MultiSlot", slot));
                multi.colsNum = machine.colsNum;
                multi.symbolObject = machine.symbolObject;
                // Its multipliers, symbols 300 to 303 (GreatFortunePondMultiSlot.initSymbolIndexesMultiReel).
                AddArt(multi.symbolObject, Enumerable.Range(300, 4).ToArray());
                multi.startCurve = machine.startCurve;
                multi.endCurve = machine.endCurve;
                multi.loopSpeed = machine.loopSpeed;
                multi.reelStopTimeTerm = machine.addStopTime;
                multi.reels = Add<GreatFortunePondMultiReels>(Make("MultiReel", multi.gameObject));
                // A drawn payline ends in a bamboo piece at its left and right.
                var payLines = slot.GetComponentInChildren<GreatFortunePondPayLineManager>(true);
                Set(payLines, "BambooEdges", Children(payLines.gameObject, "BambooEdge", 2));
            },
            // GoldenTree: the wild reel effects of the inner reels.
            [15] = slot =>
            {
                var freeSpins = slot.GetComponentInChildren<GoldenTreeFreespinManager>(true);
                Set(freeSpins, "WildReelEffects", Children(freeSpins.gameObject, "WildReelEffect", ReelCount - 2));
                // Its symbols 11 to 14 of its start layout, its trigger 15 and the wilds 100 and 101 its reels show (GoldenTreeSlotMachine, GoldenTreeReel).
                var symbol = slot.GetComponent<BaseSlotMachine>().symbolObject;
                AddArt(symbol, 11, 12, 13, 14, 15, 100, 101);
                // The free spins' popups, each closing on its animator, with its start button (clicked on its collider).
                var popups = Children(freeSpins.gameObject, "BonusPopup", ReelCount - 2);
                foreach (var popup in popups) { Add<Animator>(popup); Add<GoldenTreeBounusStartButton>(Make("StartButton", popup)); }
                Set(freeSpins, "BonusPopups", popups);
                // The jackpot's tree: its coins, lights, pot coins, glows (one a level of ten), sparkles and energies.
                var tree = Add<GoldenTreeTree>(Make("GoldenTreeTree", slot));
                Set(slot.GetComponentInChildren<GoldenTreeJackpotManager>(true), "m_TreeObject", tree);
                foreach (var (parts, count) in new[] { ("TreeCoins", 9), ("LightEffects", 5), ("CoinsInPot", 2), ("FrontGlow", 10), ("BackGlow", 10), ("Sparkles", 2), ("Energies", 2) })
                    Set(tree, parts, Children(tree.gameObject, parts, count, false));
                // The pick mode's twelve coins, the marker row of each of the four pots (three marks each), and each pot's winner banner and popup.
                var jackpots = slot.GetComponentInChildren<GoldenTreeJackpotManager>(true);
                Set(jackpots, "Coins", Children(jackpots.gameObject, "Coin", 12).Select(Add<GoldenTreeCoins>).ToArray());
                Set(jackpots, "Markers", Children(jackpots.gameObject, "Marker", 4).Select(marker =>
                {
                    var markers = Add<GoldenTreeMarkers>(marker);
                    Set(markers, "m_MyMarkers", Children(marker, "Mark", 3, false));
                    return markers;
                }).ToArray());
                Set(jackpots, "Winners", Children(jackpots.gameObject, "Winner", 4, false));
                Set(jackpots, "m_JackpotPopups", Children(jackpots.gameObject, "JackpotPopup", 4, false));
            },
            // CutieCat and FortuneCash: the popups draw on their own canvas.
            // CutieCat's popups: the free spins' opening and its three choices (each closing on its animator), and the result's in and out.
            [9] = slot =>
            {
                var popups = Add<Canvas>(slot.GetComponentInChildren<CutieCatPopupManager>(true).gameObject).gameObject;
                Set(popups.GetComponent<CutieCatPopupManager>(), "m_ScoreText", Add<TMPro.TextMeshProUGUI>(Make("ScoreText", popups)));
                Set(popups.GetComponent<CutieCatPopupManager>(), "m_IntroPopup", Children(popups, "IntroPopup", 4).Select(popup => Add<Animator>(popup).gameObject).ToArray());
                Set(popups.GetComponent<CutieCatPopupManager>(), "m_OutPopup", Children(popups, "OutPopup", 2));
                // Its wild, symbol 100, and the wild's x2 overlay, normal and big (CutieCatSymbol.multiInfo).
                var symbol = (CutieCatSymbol)slot.GetComponent<BaseSlotMachine>().symbolObject;
                AddArt(symbol, 100);
                symbol.multiInfo = new[] { new CutieCatSymbol.MultipleInfo { MultiIndex = 2, normalPrize = Make("Multi2", symbol.gameObject, false), BigPrize = Make("BigMulti2", symbol.gameObject, false) } };
            },
            [8] = slot =>
            {
                var popup = Add<Canvas>(slot.GetComponentInChildren<FortuneCashPopupManager>(true).gameObject).gameObject;
                // The popup's credits text and bet digits (0 to 5) of each of the five symbol columns.
                Set(popup.GetComponent<FortuneCashPopupManager>(), "m_CreditsText", Children(popup, "Credits", ReelCount).Select(Add<TMPro.TextMeshPro>).ToArray());
                Set(popup.GetComponent<FortuneCashPopupManager>(), "m_BetTexts", Children(popup, "BetText", ReelCount).Select((column, index) =>
                {
                    var betText = Add<FortuneCashBetText>(column);
                    Set(betText, "m_MyIndex", index);
                    Set(betText, "m_Max", 5);
                    return betText;
                }).ToArray());
                // Its chip grid: a column of each group's three symbols (FortuneCashPopupManager.InitPopupSymbols), made from the machine's symbol
                // with its parts (its background, win effect and number's parent).
                var symbol = slot.GetComponent<BaseSlotMachine>().symbolObject;
                Set(popup.GetComponent<FortuneCashPopupManager>(), "m_Col", 5f);
                Set(popup.GetComponent<FortuneCashPopupManager>(), "m_Row", 3f);
                Set(popup.GetComponent<FortuneCashPopupManager>(), "m_SymbolObject", symbol);
                Set(symbol, "ReelBG", Make("ReelBG", symbol.gameObject, false));
                Set(symbol, "PrizeEffect", Make("PrizeEffect", symbol.gameObject, false));
                Set(symbol, "SymbolnumberAnimParent", Add<FortuneCashDeactivator>(Make("SymbolnumberAnimParent", symbol.gameObject, false)));
                // The symbol's number art, one for each number it can show (0 to 5).
                Set(symbol, "Numbers", Enumerable.Range(0, 6).Select(number => new FortuneCashSymbol.NumberInfo
                {
                    symbolIndex = number,
                    SymbolNumber = Add<Animator>(Make("Number" + number, symbol.gameObject, false)).gameObject,
                }).ToArray());
            },
            // SweetieGangxi: its prefab's ring of 24 marbles (the machine lays out no reels of its own), the nine symbols'
            // credit buttons and the two credit wheels of three lights, each light a ratio.
            [12] = slot =>
            {
                var machine = slot.GetComponent<BaseSlotMachine>();
                machine.rowNum = 1;
                var ring = Add<SweetieGangxiReels>(Make("Ring", slot));
                ring.symbols = Children(ring.gameObject, "Marble", 24).Select(marble => (BaseSymbol)Add<SweetieGangxiSymbols>(marble)).ToArray();
                machine.reels = new BaseReel[] { ring };
                var credits = slot.GetComponentInChildren<SweetieGangxiCreditsManager>(true);
                Set(credits, "m_Credits", Children(credits.gameObject, "Credit", 9).Select((button, symbolIndex) =>
                {
                    var credit = Add<SweetieGangxiSymbolCredits>(button);
                    credit.m_MySymbolIndex = symbolIndex;
                    Set(credit, "m_MyId", symbolIndex);
                    return credit;
                }).ToArray());
                var wheels = slot.GetComponentInChildren<SweetieGangxiCreditSlotManager>(true);
                Set(wheels, "m_CreditSlot", Children(wheels.gameObject, "CreditSlot", 2).Select(wheel =>
                {
                    var creditSlot = Add<SweetieGangxiCreditSlot>(wheel);
                    creditSlot.CreditIndex = new[] { 1, 2, 5 };
                    Set(creditSlot, "CreditLight", Children(wheel, "Light", 3));
                    return creditSlot;
                }).ToArray());
            },
            // FortuneDragonJackpot: three reels, two hidden symbols above and below the rows (FortuneDragonJackpotReels.reelSoundSet).
            [13] = slot =>
            {
                var machine = slot.GetComponent<BaseSlotMachine>();
                machine.rowNum = 3;
                machine.hideColNum = 2;
                machine.colsNum = RowCount + 2 * machine.hideColNum;
                // Its reels' stop bounce, the extra show's start and the third reel's tick-tock, as eased as the others.
                var dragon = (FortuneDragonJackpotSlotMachine)machine;
                dragon.AfterCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.1f, 0.2f), new Keyframe(0.2f, 0f));
                dragon.ExtraCurve = machine.startCurve;
                dragon.ThirdTickTokCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.3f, 1f));
            },
            // FortunePhoenix: the free-spin popups draw on their own canvas.
            [16] = slot =>
            {
                Add<Canvas>(slot.GetComponentInChildren<FortunePhoenixFreespinManager>(true).gameObject);
                // The free spins' block wild of each reel and its animator (made from the template when first shown).
                var wilds = slot.GetComponentInChildren<FortunePhoenixWildManager>(true);
                Set(wilds, "ExpandedWilds", new GameObject[ReelCount]);
                Set(wilds, "WildAnim", new Animator[ReelCount]);
                // The respin symbol 201 and its Mini to Grand forms, 202 to 205 (FortunePhoenixSymbols.SetOnTrigger).
                var phoenix = slot.GetComponent<FortunePhoenixSlotMachine>();
                AddArt(phoenix.symbolObject, Enumerable.Range(201, 5).ToArray());
                // The symbol's art, sprites under their parent: its InitSymbol turns on the symbol's own children (FortunePhoenixSymbols).
                var sprites = Make("Sprites", phoenix.symbolObject.gameObject);
                foreach (var info in phoenix.symbolObject.symbolInfo)
                    foreach (var art in new[] { info.normalSymbol, info.notableSymbol, info.prizeSymbol, info.unuseSymbol }) { art.transform.SetParent(sprites.transform, false); Add<SpriteRenderer>(art); }
                ((FortunePhoenixSymbols)phoenix.symbolObject).SpritesParent = sprites.transform;
                // Its five jackpot counters (FortunePhoenixSlotManager.UpdateOnProgressive).
                slot.GetComponent<FortunePhoenixSlotManager>().JackpotText = Children(slot, "JackpotText", 5).Select(Add<TMPro.TextMeshPro>).ToArray();
                // The respin's fifteen cells (a reel of one shown symbol each, FortunePhoenixSlotMachine.InitSlotMachine).
                phoenix.RespinrowNum = RowCount * ReelCount;
                phoenix.RespincolsNum = 1 + 2 * HiddenRows;
                // The respin's overlay symbol (one background a row) and its indicator of 3, 4 or 5 respins.
                var overlays = slot.GetComponentInChildren<FortunePhoenixOverlayManager>(true);
                var overlay = Add<FortunePhoenixOverlaySymbols>(Make("OverlaySymbol", overlays.gameObject));
                overlay.BGs = Children(overlay.gameObject, "BG", RowCount);
                Set(overlays, "symbolPrefab", overlay);
                var indicator = Add<FortunePhoenixIndicator>(Make("FortunePhoenixIndicator", slot));
                indicator.Indicators = Children(indicator.gameObject, "Indicator", 3).Select(set => Add<Animator>(set).gameObject).ToArray();
                // The lock line's renderer, on the lock line manager.
                Add<LineRenderer>(slot.GetComponentInChildren<FortunePhoenixLockLineManager>(true).gameObject);
            },
            // BeautifulGoddess: four rows (BeautifulGoddessSlotMachine.initSymbolIndexesBGs), its wild (100), the wild x2 of its free spins' overlay (102)
            // and its free spins' scatter (201, BeautifulGoddessSymbol.ChangeSymbolIndex), and the free spins' "plus" popup's numbers of spins added, 2 to 25.
            [11] = slot =>
            {
                var machine = slot.GetComponent<BaseSlotMachine>();
                machine.colsNum = 4 + 2 * HiddenRows;
                AddArt(machine.symbolObject, 100, 102, 201);
                // Its notable symbols' animators, whose loop restarts as scatters land (BeautifulGoddessSymbol.ResetNotable).
                foreach (var info in machine.symbolObject.symbolInfo) Add<Animator>(info.notableSymbol);
                Set(slot.GetComponentInChildren<BeautifulGoddessFreeSpinManager>(true), "m_Numbers", Enumerable.Range(2, 24).Select(count => Resources.Load<Sprite>("Plus" + count)).ToArray());
            },
            // FortuneFullmoonBridge: the roulette's ten multiplier symbols.
            [22] = slot =>
            {
                var roulette = slot.GetComponentInChildren<FortuneFullmoonBridgeRouletteManager>(true);
                roulette.RouletteSymbols = Children(roulette.gameObject, "RouletteSymbol", 10).Select(Add<FortuneFullmoonBridgeRouletteSymbols>).ToArray();
                // The roulette's start popup and the free spins' popups (normal and full moon), each closing on its animator, clicked on their colliders.
                roulette.StartPopupAnim = Add<Animator>(roulette.StartPopup = Make("StartPopup", roulette.gameObject, false));
                Add<FortuneFullmoonBridgeRouletteStarter>(roulette.StartPopup);
                var freeSpins = slot.GetComponentInChildren<FortuneFullmoonBridgeFreeSpinManager>(true);
                foreach (var popup in new[] { freeSpins.NormalPopup = Make("NormalPopup", freeSpins.gameObject, false), freeSpins.FullMoonPopup = Make("FullMoonPopup", freeSpins.gameObject, false) })
                {
                    Add<Animator>(popup);
                    Add<FortuneFullmoonBridgePopupClicker>(popup);
                }
                // The stacked wild's effect of each reel, in the base game and in free spins (made from their templates at Start).
                var stack = slot.GetComponentInChildren<FortuneFullmoonBridgeStackReelManager>(true);
                Set(stack, "StackReelEffects", new GameObject[ReelCount]);
                Set(stack, "StackReelBonusEffects", new GameObject[ReelCount]);
            },
            // GoldenFrog: the jackpot popup's winner banner of each of the five jackpots, hidden until won, each shown 2 s.
            [20] = slot =>
            {
                var jackpots = slot.GetComponentInChildren<GoldenFrogJackpotManager>(true);
                Set(jackpots, "JackpotWinnerObj", Children(jackpots.gameObject, "JackpotWinner", 5, false));
                jackpots.JackpotWaiter = Enumerable.Repeat(2f, 5).ToArray();
                // Its five jackpot counters (GoldenFrogSlotManager.UpdateOnProgressive).
                slot.GetComponent<GoldenFrogSlotManager>().JackpotText = Children(slot, "JackpotText", 5).Select(Add<TMPro.TextMeshPro>).ToArray();
                // The free-spin popup's numbers of spins won (8, 15, 25), and those added by 2 to 5 scatters (GoldenFrogFreeSpinManager.GetFreespinsPlus).
                var freeSpins = slot.GetComponentInChildren<GoldenFrogFreeSpinManager>(true);
                Set(freeSpins, "FreeSpinsNum", new[] { 8, 15, 25 }.Select(count => Resources.Load<Sprite>("FreeSpins" + count)).ToArray());
                Set(freeSpins, "AddFreeSpinsNum", Enumerable.Range(2, 4).Select(scatters => Resources.Load<Sprite>("AddFreeSpins" + scatters)).ToArray());
                // The stacked wild's effect of each reel (made from its template at Start).
                Set(slot.GetComponentInChildren<GoldenFrogStackReelManager>(true), "StackReelEffects", new GameObject[ReelCount]);
            },
            // FortuneLanternFestival: the pick mode's marker row of each of the five pots (three marks each), its twelve picks
            // (each with a cake of each pot) and the winner banners of pots 2 to 4.
            [18] = slot =>
            {
                var jackpots = slot.GetComponentInChildren<FortuneLanternFestivalJackpotManager>(true);
                Set(jackpots, "Markers", Children(jackpots.gameObject, "Marker", 5).Select(marker =>
                {
                    var markers = Add<FortuneLanternFestivalMarkers>(marker);
                    Set(markers, "m_MyMarkers", Children(marker, "Mark", 3, false));
                    return markers;
                }).ToArray());
                Set(jackpots, "Picks", Children(jackpots.gameObject, "Pick", 12).Select(pick =>
                {
                    var picks = Add<FortuneLanternFestivalJackpotPicks>(pick);
                    picks.m_JackpotCakes = new FortuneLanternFestivalJackpotPicks.PickCakes[5];
                    return picks;
                }).ToArray());
                Set(jackpots, "m_Winners", Children(jackpots.gameObject, "Winner", 3, false));
                // Its free spins' lantern wilds: a lock lantern flies up from below to each cell of the overlay (four rows from the bottom, the
                // hidden one first), which then holds its wild, made from the template when first locked.
                var lanterns = slot.GetComponentInChildren<FortuneLanternFestivalLanternManager>(true);
                var lantern = Make("Lantern", lanterns.gameObject, false);
                Add<FortuneLanternFestivalLanterns>(lantern).MyAnim = Add<Animator>(lantern);
                Set(lanterns, "m_LanternPrefab", lantern);
                Set(lanterns, "m_LanternYRange", new FortuneLanternFestivalLanternManager.MinMaxRange { MIN = -10, MAX = 10 });
                Set(lanterns, "m_LanternSpeedRange", new FortuneLanternFestivalLanternManager.MinMaxRange { MIN = 1, MAX = 1 });
                Set(lanterns, "m_TargetPos", Children(lanterns.gameObject, "Cell", (RowCount + 1) * ReelCount).Select((cell, index) =>
                {
                    cell.transform.localPosition = new Vector3(2 * (index % ReelCount - 2), 2 * (index / ReelCount) - 4, 0);
                    return cell.transform;
                }).ToArray());
                lanterns.WildSymbols = new FortuneLanternFestivalWildSymbols[(RowCount + 1) * ReelCount];
                var wild = Make("WildSymbol", lanterns.gameObject, false);
                Add<Animator>(wild);
                lanterns.WildSymbolsPrefab = Add<FortuneLanternFestivalWildSymbols>(wild).gameObject;
            },
            // GreatFortuneFirecracker: the five jackpot counters, and the free spins' bet box effect of each level (0 to 3).
            [17] = slot =>
            {
                // Its free spins' overlay wilds x2, x3 and x5, symbols 102, 103 and 105 (GreatFortuneFirecrackerSymbol.ActiveMulti).
                var symbol = slot.GetComponent<BaseSlotMachine>().symbolObject;
                AddArt(symbol, 102, 103, 105);
                Set(slot.GetComponent<GreatFortuneFirecrackerSlotManager>(), "JackpotTexts", Children(slot, "JackpotText", 5).Select(Add<TMPro.TextMeshPro>).ToArray());
                var freeSpins = slot.GetComponentInChildren<GreatFortuneFirecrackerFreeSpinManager>(true);
                Set(freeSpins, "m_BetBoxEffect", Children(freeSpins.gameObject, "BetBoxEffect", 4));
                // Its scatter's pick: the two envelopes (ids 0 and 1, each with its animator), the next step's button, and the
                // normal and free spins' backgrounds.
                var envelopes = Children(freeSpins.gameObject, "HongBao", 2, false);
                Set(freeSpins, "m_HongBao", envelopes);
                Set(freeSpins, "m_HongBaoS", envelopes.Select((envelope, id) => { var hongbao = Add<GreatFortuneFirecrackerHongbao>(envelope); Set(hongbao, "HongbaoID", id); return hongbao; }).ToArray());
                Set(freeSpins, "m_HongBaoAnim", envelopes.Select(Add<Animator>).ToArray());
                var nextStep = Make("NextStep", freeSpins.gameObject, false);
                Add<GreatFortuneFirecrackerNextButton>(nextStep);
                Set(freeSpins, "m_NextStep", nextStep);
                Set(freeSpins, "BackGrounds", Children(freeSpins.gameObject, "BackGround", 2));
                // The jackpot meter's idle effect: its two particle systems.
                var trigger = slot.GetComponentInChildren<GreatFortuneFirecrackerJackpotTrigger>(true);
                var idle = Make("ParticleIdleEffect", trigger.gameObject);
                foreach (var particles in Children(idle, "Particles", 2)) Add<ParticleSystem>(particles);
                Set(trigger, "ParticleIdleEffect", idle);
                // The pick round's fifteen coins, each made from the pick-up prefab (its faces: the closed coin, then each of the
                // five pots), the marker row of each pot (three marks each), and each pot's result background and winner banner.
                var jackpots = slot.GetComponentInChildren<GreatFortuneFirecrackerJackpotManager>(true);
                var pickUp = Make("PickUp", jackpots.gameObject, false);
                foreach (var face in Children(pickUp, "Face", 6)) { Add<Animator>(face); face.SetActive(false); }
                Set(jackpots, "Coins", Children(jackpots.gameObject, "Coin", 15).Select(coin =>
                {
                    var pick = Add<GreatFortuneFirecrackerPickCoin>(coin);
                    Set(pick, "PickUpPrefab", pickUp);
                    return pick;
                }).ToArray());
                Set(jackpots, "Markers", Children(jackpots.gameObject, "Marker", 5).Select(marker =>
                {
                    var markers = Add<GreatFortuneFirecrackerMarker>(marker);
                    Set(markers, "m_MyMarkers", Children(marker, "Mark", 3, false));
                    return markers;
                }).ToArray());
                Set(jackpots, "JackpotResultPopupBG", Children(jackpots.gameObject, "JackpotResultPopupBG", 5, false));
                Set(jackpots, "Winners", Children(jackpots.gameObject, "Winner", 5, false));
            },
            // MonkeyKing: the bonus choice opens on a bonus, with its three buttons and their normal and dimmed faces.
            [3] = slot =>
            {
                var choice = slot.GetComponentInChildren<MonkeyKingBonusSelectManager>(true);
                choice.gameObject.SetActive(false);
                // Each button picks its multiplier, 8x, 5x and 3x (wired in the Inspector).
                Set(choice, "BonusButton", Children(choice.gameObject, "BonusButton", 3).Select((button, index) =>
                {
                    Add<Image>(button);
                    var pick = Add<Button>(button);
                    pick.onClick.AddListener(() => choice.SetBonus(new[] { 8, 5, 3 }[index]));
                    return pick;
                }).ToArray());
                Set(choice, "BonusButtonSprite", Enumerable.Range(0, 6).Select(i => Resources.Load<Sprite>("BonusButton" + i)).ToArray());
                // The bonus choice is the popup its free spins open and close.
                Set(slot.GetComponent<MonkeyKingSlotManager>(), "SelectBonusPopup", choice.gameObject);
                // Its animator's open state, played each time the choice opens, starts with the event that turns the buttons back on
                // (MonkeyKingBonusSelectManager.ResetAnimation).
                var open = Add<Animator>(choice.gameObject);
                open.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("MonkeyKingBonusSelect");
                open.Play("Open");
                open.GetCurrentAnimatorClipInfo(0)[0].clip.AddEvent(new AnimationEvent { functionName = "ResetAnimation" });
                var symbol = slot.GetComponent<BaseSlotMachine>().symbolObject;
                // The expanded wild's animation from each row its wild stands on (MonkeyKingSymbols.ExPWild).
                ((MonkeyKingSymbols)symbol).WildExpAni = Children(symbol.gameObject, "WildExpAni", RowCount, false);
                // Its five peach trees, one a reel, each with its four stages' idle and growing looks (MonkeyKingPeachs).
                var peaches = slot.GetComponentInChildren<MonkeyKingPeachManager>(true);
                peaches.Peachs = Children(peaches.gameObject, "Peach", ReelCount).Select(peach =>
                {
                    var tree = Add<MonkeyKingPeachs>(peach);
                    Set(tree, "Idle", Children(peach, "Idle", 4, false));
                    Set(tree, "Grow", Children(peach, "Grow", 4, false));
                    return tree;
                }).ToArray();
            },
            // LionDancing: the trigger's effect and paths, the red light, the pick mode's stage, and five firecrackers, one a reel, each done until a spin lights it.
            [4] = slot =>
            {
                // The symbol's jackpot trigger effect holds its particles on its first child.
                var symbol = slot.GetComponent<BaseSlotMachine>().symbolObject;
                var trigger = Make("JackpotTrigger", symbol.gameObject);
                Add<ParticleSystem>(Make("Particle", trigger));
                Set(symbol, "jackpotTriggerPrefab", trigger);
                // Its nine paths to the red light, one for each cell it can fire from (LionDancingSymbols.JackpotTriggerOn).
                Set(symbol, "FirePath", Enumerable.Range(0, 9).Select(path => new FireVectorPath { Path = new[] { Vector3.zero, Vector3.up } }).ToArray());
                // The red light's states and levels, the normal one shown.
                var redLight = slot.GetComponentInChildren<LDRedLight>(true);
                foreach (var name in new[] { "normal", "add", "lv1", "lv2", "lv3", "lv4", "lv5", "lv6", "hide" }) Set(redLight, name, Make(name, redLight.gameObject, name == "normal"));
                // The jackpot frame the pick mode slides away and back, and the jackpot effect of each pot (Mini to Mega).
                Add<LDJackpotFrame>(Make("s04_Reelframe_02", slot));
                var jackpots = slot.GetComponentInChildren<LDJackpotManager>(true);
                Set(jackpots, "jackpotWinObj", Children(jackpots.gameObject, "JackpotWin", 5, false));
                // The pick mode's stage: its five red lights and fifteen tiles, made at its Awake from its two red light
                // templates (each closing on its animator) and the tile template, a tile in each of its fifteen places.
                var stage = slot.GetComponentInChildren<LDRedLightStage>(true);
                Set(stage, "RedLightGen", new GameObject[5]);
                Set(stage, "RLDPick", new LDRedLightPick[15]);
                Set(stage, "redLightsPrefab", Enumerable.Range(0, 2).Select(light => Add<Animator>(Make("RedLight" + light, stage.gameObject, false)).gameObject).ToArray());
                Set(stage, "redLightPick", Children(stage.gameObject, "Pick", 15, false));
                // The tile's faces: closed, lit, and each pot's opened and won.
                var tile = Add<LDRedLightPick>(Make("RedLightPick", stage.gameObject, false));
                foreach (var face in new[] { "pickNormal", "pickNormalOn", "pickMiniNrm", "pickMiniPrz", "pickMinorNrm", "pickMinorPrz", "pickMajorNrm", "pickMajorPrz", "pickMaxiNrm", "pickMaxiPrz", "pickMegaNrm", "pickMegaPrz" })
                    Set(tile, face, Make(face, tile.gameObject, false));
                Set(stage, "redLightPickPrefab", tile.gameObject);
                var crackers = slot.GetComponentInChildren<LDFireworkCrackerManager>(true);
                Add<AudioSource>(crackers.gameObject);
                // Each firecracker sounds its wild opening (LDFirework.WildOpen).
                Set(crackers, "firework", Children(crackers.gameObject, "Firework", ReelCount).Select(firework => { Add<AudioSource>(firework); return Add<LDFirework>(firework); }).ToArray());
                Set(crackers, "fireworkDuration", Enumerable.Repeat(1f, ReelCount).ToArray());
                Set(crackers, "fireworkTime", new float[ReelCount]);
                Set(crackers, "fireworkDone", Enumerable.Repeat(true, ReelCount).ToArray());
            },
        };

        static void SlotScene()
        {
            int id = UserInfoManager.instance.CurrentSlotIndex;
            string row = Machines.FirstOrDefault(m => m.Split(' ')[0] == id.ToString());
            if (row == null) { Debug.LogError("SlotScene: no machine for slot " + id); return; }
            string[] parts = row.Split(';');
            string[] main = parts[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string[] ui = (parts.Length > 2 ? parts[2] : "BaseSlotUI SlotBet SpinButton WinCoin").Split(' ', StringSplitOptions.RemoveEmptyEntries);

            Add<Camera>(Make("SlotCamera"));
            var slot = Make("Slot" + id, null, false);
            Add(slot, main[1]);
            var machine = (BaseSlotMachine)Add(slot, main[2]);
            machine.rowNum = ReelCount;
            machine.hideColNum = HiddenRows;
            machine.colsNum = RowCount + 2 * HiddenRows;
            machine.widthInterval = 2f;
            machine.heightInterval = 2f;
            machine.loopSpeed = 30f;
            machine.reelStopTimeTerm = 0.2f;
            machine.addStopTime = 1f;
            // The reel eases up to speed and down to its stop in 0.3 s.
            machine.startCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.3f, 1f));
            machine.endCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.3f, 0f));
            machine.reelObject = (BaseReel)Add(Make("Reel", slot, false), main[3]);
            var symbol = Make("Symbol", slot, false);
            machine.symbolObject = (BaseSymbol)Add(symbol, main[4]);
            // The scatter is symbol 200 (as the server numbers it, BaseReel.isScatterSymbol), the symbol's tenth; FortuneCash and SweetieGangxi
            // have none, Panda and GoldenDragon add it as their eleventh.
            bool scatter = !new[] { 5, 6, 8, 12 }.Contains(id);
            machine.symbolObject.symbolInfo = Enumerable.Range(0, SymbolCount).Select(i => scatter && i == SymbolCount - 1 ? 200 : i).Select(i => Art(symbol, i)).ToArray();
            foreach (var name in parts.Length > 1 ? parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0])
                Add(Make(name, slot), name);

            Action<GameObject> ownParts;
            if (MachineParts.TryGetValue(id, out ownParts)) ownParts(slot);

            var slotUI = Make("SlotUI", null, false);
            Add(slotUI, ui[0]);
            foreach (var name in ui.Skip(1)) Add(Make(name, slotUI), name);
            // The bet stepper's buttons, wired in the Inspector.
            var bet = slotUI.GetComponentInChildren<SlotBet>(true);
            bet.BtnBetUp = Add<Button>(Make("BtnBetUp", bet.gameObject));
            bet.BtnBetUp.onClick.AddListener(bet.OnBetUp);
            bet.BtnBetDown = Add<Button>(Make("BtnBetDown", bet.gameObject));
            bet.BtnBetDown.onClick.AddListener(bet.OnBetDown);
            // ---- the machine's debug panel (SlotNDebug): its QA button, and a window of a toggle for each
            // spin type it lists (named by the list's key, as the panel finds them) and "Custom", and a stop index field a reel.
            var debugPanel = Make("SlotDebug", slotUI);
            var debug = (SlotDebug)Add(debugPanel, "Slot" + id + "Debug");
            debug.qaBtn = Add<Button>(Make("QA", debugPanel));
            Add<Image>(debug.qaBtn.gameObject);
            debug.window = Make("Window", debugPanel);
            typeof(SlotDebug).GetMethod("AddList", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(debug, null);
            var spinTypes = (IDictionary)typeof(SlotDebug).GetField("list", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(debug);
            foreach (string key in spinTypes.Keys.Cast<string>().Concat(new[] { "Custom" }).ToArray()) Add<Toggle>(Make(key, debug.window));
            spinTypes.Clear();
            debug.customIndexs = Children(debug.window, "Index", machine.rowNum).Select(Add<InputField>).ToArray();
            // SweetieGangxi's panel: a toggle for each marble to stop the head on (named by its number), and "Custom_Normal", on, for none.
            if (debug is Slot12Debug gangxiDebug)
            {
                var custom = Make("Custom", debugPanel);
                Add<Toggle>(Make("Custom_Normal", custom)).isOn = true;
                foreach (int marble in Enumerable.Range(0, 24)) Add<Toggle>(Make(marble.ToString(), custom));
                gangxiDebug.customObj = custom.transform;
            }
            // FortuneLanternFestival's panel: a toggle for each shown cell, row by row from the top, to lock a lantern wild on in free spins.
            if (debug is Slot18Debug lanternDebug)
            {
                var wilds = Make("Wild", debugPanel);
                foreach (var cell in Children(wilds, "Wild", RowCount * ReelCount)) Add<Toggle>(cell);
                lanternDebug.bonusObj = wilds.transform;
            }
            slot.SetActive(true);
            slotUI.SetActive(true);
        }

        // ---- helpers: what the Unity editor does when a scene is saved and loaded

        static GameObject Make(string name, GameObject parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go;
        }

        /// <summary>The art of a symbol index under the symbol: its normal, notable, prize and unused looks, hidden.</summary>
        static BaseSymbol.SymbolInfo Art(GameObject symbol, int index)
        {
            return new BaseSymbol.SymbolInfo { symbolIndex = index, normalSymbol = Make("Symbol" + index, symbol, false), notableSymbol = Make("Notable" + index, symbol, false),
                prizeSymbol = Make("Prize" + index, symbol, false), unuseSymbol = Make("Unuse" + index, symbol, false) };
        }

        /// <summary>Adds the art of these symbol indexes to the symbol's.</summary>
        static void AddArt(BaseSymbol symbol, params int[] indexes)
        {
            symbol.symbolInfo = symbol.symbolInfo.Concat(indexes.Select(index => Art(symbol.gameObject, index))).ToArray();
        }

        static GameObject[] Children(GameObject parent, string name, int count, bool active = true)
        {
            return Enumerable.Range(0, count).Select(i => Make(name + i, parent, active)).ToArray();
        }

        static T Add<T>(GameObject go) where T : Component { return (T)Add(go, typeof(T)); }

        static Component Add(GameObject go, string typeName)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
            if (type != null) return Add(go, type);
            Debug.LogError("Scene: no class " + typeName + " in the build; " + go.name + " is left without it");
            return null;
        }

        /// <summary>
        /// Adds a component as a loaded scene holds it: the serialized lists, arrays, strings and plain
        /// serializable objects that nothing set are empty rather than null, as Unity deserializes them.
        /// </summary>
        static Component Add(GameObject go, Type type)
        {
            var component = go.AddComponent(type);
            const BindingFlags fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(fields))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(component) != null) continue;
                    var ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(component, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1 && !ft.GetElementType().IsArray) f.SetValue(component, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(component, Activator.CreateInstance(ft));
                    else if (ft.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(component, Activator.CreateInstance(ft));
                }
            return component;
        }

        /// <summary>An Inspector value of a private [SerializeField] field.</summary>
        static void Set(object target, string field, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }
    }
}
