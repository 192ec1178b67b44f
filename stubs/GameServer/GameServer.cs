// Stand-in of the game server: the Player or a test registers it with PhotonNetwork.RegisterServer
// (at the address PhotonNetwork.PhotonServerSettings names: this machine). It keeps everything in
// memory and answers each operation the client sends from the request and that state.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PRIVORA.Data;
using PRIVORA.Protocol;
using SlotCommon;

namespace GameServer
{
    public partial class GameServer : IPhotonServerStandIn
    {
        public const long StartCoin = 10000000;
        /// <summary>The welcome coins a new user is offered on the first lobby entry (UIPopup_Welcome), until collected.</summary>
        public const long WelcomeCoin = 1000000;
        /// <summary>The deep link of the Facebook event's post (APS_DEEP_LINK at sign-in), and the coins it gives each user once.</summary>
        public const string FacebookEventLink = "fb-event-coins";
        public const long FacebookEventCoin = 500000;
        public const long FreeBankruptCoin = 1000000;
        public const long DailyBonusCoin = 50000;
        public const long SpecialBonusCoin = 20000;
        public const long ShopBonusCoin = 30000;
        public const long LevelUpCoin = 10000;
        public const int SpecialBonusSeconds = 3600;
        public const int MaxPlayers = 5;
        /// <summary>The level the high-limit room opens at (Highlimitroom locks it below).</summary>
        public const int HighLimitLevel = 10;
        /// <summary>The text mail a new user gets beside the welcome coin mail (UIPopup_InboxText shows it).</summary>
        public const string TextMail = "Spin the daily bonus wheel every day for free coins.";
        /// <summary>The Facebook account one of the server's other players (Lin) holds.</summary>
        public const string OthersFacebookId = "fb-lin";
        public const string SupportAnswer = "Thank you for asking. Our support team has looked into it.";

        public readonly List<User> Users = new List<User>();
        public readonly List<SlotMachine> Slots = new List<SlotMachine>();
        public readonly List<Product> Products = new List<Product>();
        private readonly Random random;
        private readonly Dictionary<PhotonClientStandIn, User> signedIn = new Dictionary<PhotonClientStandIn, User>();
        private readonly Dictionary<PhotonPlayer, User> dropped = new Dictionary<PhotonPlayer, User>();
        private readonly Dictionary<PhotonClientStandIn, string> slotOf = new Dictionary<PhotonClientStandIn, string>();
        private readonly List<Room> rooms = new List<Room>();
        private readonly Dictionary<Room, byte> roomCapacity = new Dictionary<Room, byte>();
        private int nextPurchaseId = 1;

        /// <summary>The machines of the slot list, by id (Slot1 ... Slot22 of the client).</summary>
        public static readonly string[] SlotNames =
        {
            "FortuneIngots", "RedWall", "MonkeyKing", "LionDancing", "Panda", "GoldenDragon", "DragonBall", "FortuneCash",
            "CutieCat", "GreatFortunePond", "BeautifulGoddess", "SweetieGangxi", "FortuneDragonJackpot", "Slot14",
            "GoldenTree", "FortunePhoenix", "GreatFortuneFirecracker", "FortuneLanternFestival", "Slot19", "GoldenFrog",
            "Slot21", "FortuneFullmoonBridge",
        };

        /// <summary>Where the slots' asset bundles are served from: the folder "bundles" shipped next to the program.</summary>
        public static readonly string BundleUrl = new Uri(System.IO.Path.Combine(AppContext.BaseDirectory, "bundles")).AbsoluteUri;

        public GameServer(int seed = 1)
        {
            random = new Random(seed);
            for (int i = 0; i < SlotNames.Length; i++) Slots.Add(new SlotMachine(i + 1, SlotNames[i], random));
            Products.Add(new Product(1, "coin_1", 0, 0, 1000000, 0, 0, 1000000, 0.99f, null, 0, 0));
            Products.Add(new Product(2, "coin_2", 0, 1, 5000000, 1000000, 20, 6000000, 4.99f, null, 0, 0));
            Products.Add(new Product(3, "coin_3", 0, 2, 12000000, 4000000, 33, 16000000, 9.99f, null, 0, 0));
            // Other players, for the friends, profile and room features.
            foreach (var name in new[] { "Mei", "Jun", "Lin" }) NewUser(null, name);
            // Lin's game account holds a Facebook account: signing in to it from another account offers the choice (UIPopup_FacebookAccount).
            // A picture of his own, so his Facebook picture is not fetched from outside.
            Users[2].FacebookId = OthersFacebookId;
            Users[2].Picture = 1;
        }

        public User NewUser(string deviceId, string nickname)
        {
            var user = new User { Id = Users.Count + 1, DeviceId = deviceId, Nickname = nickname, Coin = StartCoin, WelcomeCoin = WelcomeCoin };
            user.Mails.Add(new UserMail(1, "Welcome!", false, 1, 100000, DateTime.UtcNow.AddDays(7), false, false));
            user.Mails.Add(new UserMail(2, TextMail, false, 0, 0, DateTime.UtcNow.AddDays(7), false, false));
            Users.Add(user);
            return user;
        }

        // ---- connection, lobby and rooms

        /// <summary>While set, connections are refused (the network is down). Setting: GAMESERVER_UNREACHABLE=1.</summary>
        public bool Unreachable = Setting("UNREACHABLE") == "1";
        /// <summary>While set, sign-in answers that the server is under maintenance. Setting: GAMESERVER_MAINTENANCE=1.</summary>
        public bool Maintenance = Setting("MAINTENANCE") == "1";
        /// <summary>The client's latest version (its version code; setting GAMESERVER_LATEST_VERSION, else 1, the client's own): an older client is offered the update at sign-in.</summary>
        public int LatestVersion = int.Parse(Setting("LATEST_VERSION") ?? "1");

        /// <summary>A setting read as the program starts: the environment variable GAMESERVER_name.</summary>
        private static string Setting(string name) { return Environment.GetEnvironmentVariable("GAMESERVER_" + name); }

        public bool Connect(PhotonClientStandIn client, string gameVersion)
        {
            if (Unreachable) return false;
            // A player reconnecting after a dropped connection is still signed in (the client does not sign in again).
            User user;
            if (dropped.TryGetValue(client.Player, out user) && !user.Online)
            {
                signedIn[client] = user;
                user.Online = true;
            }
            dropped.Remove(client.Player);
            return true;
        }

        public void Disconnect(PhotonClientStandIn client)
        {
            LeaveRoom(client);
            User user;
            if (signedIn.TryGetValue(client, out user)) { user.Online = false; dropped[client.Player] = user; }
            signedIn.Remove(client);
        }

        public RoomInfo[] JoinLobby(PhotonClientStandIn client)
        {
            return rooms.Select(room => new RoomInfo(room.Name, room.CustomProperties) { PlayerCount = room.PlayerCount }).ToArray();
        }

        public short JoinRoom(PhotonClientStandIn client, string roomName, RoomOptions createOptions, out Room room, out string message)
        {
            room = rooms.FirstOrDefault(r => r.Name == roomName);
            message = null;
            if (createOptions != null)
            {
                if (room != null) { message = "A game with the specified id already exist."; room = null; return 32766; }
                var properties = new Hashtable();
                if (createOptions.CustomRoomProperties != null)
                    foreach (System.Collections.DictionaryEntry entry in createOptions.CustomRoomProperties) properties[entry.Key] = entry.Value;
                room = new Room(roomName ?? Guid.NewGuid().ToString(), properties);
                rooms.Add(room);
                roomCapacity[room] = createOptions.MaxPlayers;
                SeatOthers(room, client);
            }
            else if (room == null)
            {
                message = "Game does not exist";
                return ErrorCode.GameDoesNotExist;
            }
            else if (roomCapacity[room] != 0 && room.PlayerCount >= roomCapacity[room])
            {
                message = "Game full";
                room = null;
                return ErrorCode.GameFull;
            }
            room.Players.Add(client.Player);
            inLobby.Remove(client);
            return 0;
        }

        public void LeaveRoom(PhotonClientStandIn client)
        {
            foreach (var room in rooms.Where(r => r.Players.Contains(client.Player)).ToArray())
            {
                room.Players.Remove(client.Player);
                if (room.PlayerCount == (seated.ContainsKey(room) ? seated[room].Count : 0)) { rooms.Remove(room); roomCapacity.Remove(room); seated.Remove(room); } // left to the others
            }
            slotOf.Remove(client);
        }

        public void SetPlayerProperties(PhotonClientStandIn client, Hashtable changedProperties)
        {
            // Only one client plays at a time; nobody else is in its room to tell.
        }

        // ---- operations

        public void OnOperationRequest(PhotonClientStandIn client, byte code, Dictionary<byte, object> parameters)
        {
            var request = new Request(parameters);
            if (code == OperationCode.Login) Login(client, request);
            User user;
            if (!signedIn.TryGetValue(client, out user))
            {
                if (code != OperationCode.Login) Refuse(client, code, "not signed in");
                return;
            }
            // Every request carries the client's queued action log, the Login request too; the server keeps it.
            string log = request.String(MessageCode.ACTION_LOG);
            if (!string.IsNullOrEmpty(log)) user.ActionLogs.AddRange(JsonConvert.DeserializeObject<List<ActionLog>>(log));
            if (code == OperationCode.Login) return;
            if (inLobby.Contains(client)) TellPots(client, user);
            if (code == OperationCode.GetSlotDetail)
            {
                EnterSlotRoom(client, user, request);
                return;
            }
            if (code == OperationCode.SET_ACTION_LOG)
            {
                // Sent unreliably; no answer is awaited.
                return;
            }
            var answer = Answer(client, user, code, request);
            if (answer == null) Refuse(client, code, "refused");
            else client.SendOperationResponse(answer);
        }

        private void Login(PhotonClientStandIn client, Request request)
        {
            if (Maintenance)
            {
                client.SendMonoMessage("OnLoginResult", ReturnCode.MAINTENANCE, "");
                return;
            }
            string deviceId = request.String(MessageCode.DEVICE) ?? "device";
            string facebookId = request.String(MessageCode.FACEBOOK_ID);
            // Signing in with a Facebook account signs in the game account that holds it.
            var user = Users.FirstOrDefault(u => !string.IsNullOrEmpty(facebookId) && u.FacebookId == facebookId)
                ?? Users.FirstOrDefault(u => u.DeviceId == deviceId) ?? NewUser(deviceId, "Guest" + (Users.Count + 1));
            // A connection resumed on reconnect (see Connect) signs in afresh.
            User resumed;
            signedIn.TryGetValue(client, out resumed);
            if (resumed != null && resumed != user) resumed.Online = false;
            if (user.Online && resumed != user && !request.Bool(MessageCode.DO_FORCE_LOGIN))
            {
                client.SendMonoMessage("OnLoginResult", ReturnCode.ALREADY_ONLINE, "");
                return;
            }
            foreach (var other in signedIn.Where(pair => pair.Value == user).Select(pair => pair.Key).ToArray()) signedIn.Remove(other);
            if (!string.IsNullOrEmpty(facebookId)) user.FacebookId = facebookId;
            user.Online = true;
            signedIn[client] = user;
            var status = LobbyStatus(user);
            status["upd_st"] = request.Int(MessageCode.VERSION) < LatestVersion ? 1 : 0;
            inLobby.Add(client);
            // Signing in from the Facebook event's link pays its coins, once (UIPopup_FacebookEvent shows them), to a user not
            // offered the welcome coins on the same sign-in (the client counts up to new_coin from the coins it shows).
            if (request.String(MessageCode.APS_DEEP_LINK) == FacebookEventLink && !user.FacebookEventPaid && user.WelcomeCoin == 0)
            {
                status["fb_event_result"] = JObject.FromObject(new FacebookEventResult { Event = FacebookEvent.Type.COIN, OldCoin = user.Coin, NewCoin = user.Coin + FacebookEventCoin });
                user.Coin += FacebookEventCoin;
                user.FacebookEventPaid = true;
            }
            client.SendMonoMessage("OnLoginResult", ReturnCode.SUCCESS, status.ToString(Formatting.None));
        }

        /// <summary>What sign-in and the lobby status carry, as UserInfoManager.Deserialize reads it.</summary>
        public JObject LobbyStatus(User user)
        {
            var slotList = JArray.FromObject(Slots.Select(slot => new SlotInfo(slot.Id, slot.Name, slot.Uuid, 1, 0.97f, 1.05f)));
            return new JObject
            {
                ["id"] = user.Id,
                ["session"] = user.Session,
                ["user_profile"] = JObject.FromObject(user.Profile()),
                ["user_piggy_bank"] = JObject.FromObject(PiggyBank(user)),
                ["special_bonus"] = JObject.FromObject(SpecialBonus(user)),
                ["new_mail_count"] = user.Mails.Count(m => !m.Checked),
                // The news banners, shown on the first lobby entry and from the lobby menu (UIPopup_News).
                ["event_popup_list"] = JArray.FromObject(News),
                ["welcome_free_coin"] = user.WelcomeCoin,
                ["user_coupon"] = user.CouponEnd > DateTime.UtcNow ? JObject.FromObject(UserCoupon(user)) : null,
                ["max_bet"] = Slots[0].BetTable.Last(),
                // A sale is on: the sale button opens its offer (UIPopup_Special), SALE_INFO's season offer.
                ["sale_button"] = 1,
                ["is_unread_qna"] = false,
                ["license_agreement_required"] = !user.AgreedLicense,
                ["slot_jackpot_info_list"] = JArray.FromObject(JackpotInfoList(Told(user))),
                ["HighLimit_RequiredLevel"] = HighLimitLevel,
                ["lobby_slot_betting"] = JArray.FromObject(Slots.Select(slot => slot.Betting())),
                ["asset_info"] = new JObject { ["base_url"] = BundleUrl, ["normal_slot_list"] = slotList, ["hilimit_slot_list"] = slotList },
                // The store's products: the shop's coin packs and the piggy bank's offer.
                ["iap_info"] = new JArray(Products.Select(p => new JObject { ["gp_name"] = p.Name, ["type"] = 1, ["cosumable"] = 1 }))
                {
                    new JObject { ["gp_name"] = PiggyOffer.Name, ["type"] = 8, ["cosumable"] = 1 },
                    new JObject { ["gp_name"] = Sale.GpName, ["type"] = 5, ["cosumable"] = 1 },
                },
                ["bankrupt_offer"] = JArray.FromObject(BankruptOffers),
                // the tickets bought since the last status are drawn; the drawn ones not yet collected.
                ["lottery_draw_result"] = JArray.FromObject(DrawLottery(user)),
                // The daily bonus wheel, once a day.
                ["wheel_info"] = user.LastWheel.Date == DateTime.UtcNow.Date ? null : new JObject { ["Price"] = JArray.FromObject(WheelPrices) },
            };
        }

        /// <summary>The FAQ list, in English only.</summary>
        /// <summary>The one news banner: the coin shop's, whose picture (its file name, no art shipped) opens the shop.</summary>
        public static readonly EventPopupData[] News = { new EventPopupData(1, "news_coin_shop.png", (int)EventPopupData.EVENT_POPUP_TYPE.COIN_SHOP, "", 0) };

        public static readonly FAQ[] Faqs =
        {
            new FAQ(1, 0, "I was disconnected.", "", "", "Check your network connection; the game reconnects by itself.", "", ""),
            new FAQ(2, 2, "How do I change my bet?", "", "", "Use the bet buttons under the reels before you spin.", "", ""),
        };
        public static readonly long[] WheelPrices = Enumerable.Range(1, 12).Select(i => i * 10000L).ToArray();
        /// <summary>The sale on: a season offer of coins at a lower price, bought through billing.</summary>
        public static readonly SeasonOffer Sale = new SeasonOffer(1, "Season Sale", "", "", DateTime.UtcNow.Date, DateTime.UtcNow.Date.AddDays(7), 8000000, 9.99f, 4.99f, null, "season_sale", "season_sale");
        /// <summary>The coupon event running: coins bought in the shop doubled, for three days from the claim.</summary>
        public static readonly CouponEvent CouponEvent = new CouponEvent(1, "Coupon Event", (int)CouponEvent.CouponEventType.ALL, new Coupon((int)Coupon.CouponType.MULTIPLE, "coupon_x2", 2, 3));
        public static readonly PRIVORA.Data.PiggyBank PiggyOffer = new PRIVORA.Data.PiggyBank(1, "piggy", "", 0, 0.01f, 1, 4.99f);
        public static readonly BankruptOffer[] BankruptOffers =
        {
            new BankruptOffer(1, BankruptOffer.OfferType.WATCH_AD, 0f, 0, 0, 1f, "bankrupt_ad"),
            new BankruptOffer(2, BankruptOffer.OfferType.FREE_SPIN, 0f, 50000, 10, 0f, "bankrupt_spin"),
        };

        private void EnterSlotRoom(PhotonClientStandIn client, User user, Request request)
        {
            var slot = Slots.FirstOrDefault(s => s.Uuid == request.String(MessageCode.UUID));
            if (slot == null)
            {
                client.SendMonoMessage("OnSlotDetail", ReturnCode.EVENT_SERVER_ERROR, "{}");
                return;
            }
            slotOf[client] = slot.Uuid;
            client.SendMonoMessage("OnSlotDetail", ReturnCode.SUCCESS, slot.Detail(FreeSpinsOf(user, slot)).ToString(Formatting.None));
        }

        private int FreeSpinsOf(User user, SlotMachine slot)
        {
            int freeSpins;
            user.FreeSpins.TryGetValue(slot.Uuid, out freeSpins);
            return freeSpins;
        }

        /// <summary>The answer to a custom operation, or null to refuse it.</summary>
        private OperationResponse Answer(PhotonClientStandIn client, User user, byte code, Request request)
        {
            switch (code)
            {
                case OperationCode.GetSlotList:
                    return Ok(code, MessageCode.SLOT_LIST, Json(Slots.Select(s => new SlotInfo(s.Id, s.Name, s.Uuid, 1, 0.97f, 1.05f))));
                case OperationCode.GetLobbyStatus:
                    inLobby.Add(client);
                    return Ok(code, MessageCode.LOBBY_STATUS, LobbyStatus(user).ToString(Formatting.None));
                case OperationCode.Spin:
                    return Spin(client, user, request);
                case OperationCode.SelectBonus:
                    return SelectBonus(client, user, request);

                case OperationCode.GetProfile:
                    return Other(request.Int(MessageCode.EXTERN_USER_ID), other => Ok(code, MessageCode.PROFILE, Json(other.Profile())));
                case OperationCode.UpdateProfile:
                    {
                        var profile = JsonConvert.DeserializeObject<UserProfile>(request.String(MessageCode.PROFILE));
                        user.Nickname = profile.Nickname;
                        user.Country = profile.Country;
                        user.Age = profile.Age;
                        user.Gender = profile.Gender;
                        return Ok(code);
                    }
                case OperationCode.UpdatePicture:
                    user.Picture = request.Int(MessageCode.PICTURE);
                    return Ok(code, MessageCode.PICTURE, user.Picture);
                case OperationCode.GetPlayerProfile:
                    return Other(request.Int(MessageCode.PLAYER_ID), other =>
                    {
                        // A player seated in a slot room plays there: online (UIPopup_Profile offers the friend buttons then).
                        var profile = other.PlayerProfile(user);
                        profile.IsOnline |= seated.Values.Any(seats => seats.Any(seat => seat.Value == other));
                        return Ok(code, MessageCode.PLAYER_PROFILE, Json(profile));
                    });
                case OperationCode.GetNearPlayer:
                    return Ok(code, MessageCode.NEAR_PLAYER, Json(Users.Where(u => u != user).Select(u => u.PlayerProfile(user))));
                case OperationCode.GetFriends:
                    return Ok(code, MessageCode.NEAR_PLAYER, Json(Users.Where(u => user.Friends.Contains(u.Id) || user.SentRequests.Contains(u.Id) || u.SentRequests.Contains(user.Id)).Select(u => u.PlayerProfile(user))));
                case OperationCode.AddFriend:
                    return Other(request.Int(MessageCode.PLAYER_ID), other => { if (!user.Friends.Contains(other.Id)) user.SentRequests.Add(other.Id); return Ok(code); });
                case OperationCode.AcceptFriend:
                    return Other(request.Int(MessageCode.PLAYER_ID), other =>
                    {
                        if (!other.SentRequests.Remove(user.Id)) return null;
                        user.Friends.Add(other.Id);
                        other.Friends.Add(user.Id);
                        return Ok(code);
                    });
                case OperationCode.CancelFriend:
                    return Other(request.Int(MessageCode.PLAYER_ID), other => { user.SentRequests.Remove(other.Id); other.SentRequests.Remove(user.Id); return Ok(code); });
                case OperationCode.RemoveFriend:
                    return Other(request.Int(MessageCode.PLAYER_ID), other =>
                    {
                        // A pending request either way goes too, as CancelFriend drops it (UIPopup_Profile's Remove on a request sent).
                        user.Friends.Remove(other.Id); other.Friends.Remove(user.Id);
                        user.SentRequests.Remove(other.Id); other.SentRequests.Remove(user.Id);
                        return Ok(code);
                    });
                case OperationCode.LikeUser:
                    return Other(request.Int(MessageCode.EXTERN_USER_ID), other =>
                    {
                        // One like an hour for each player liked (GameManager.IsLikeState); a like within the hour counts nothing and answers the last one's time.
                        DateTime liked;
                        if (!user.LikedAt.TryGetValue(other.Id, out liked) || (DateTime.UtcNow - liked).TotalSeconds > 3600)
                        {
                            other.Likes++;
                            user.LikedAt[other.Id] = liked = DateTime.UtcNow;
                            LikeBack(client, user, other);
                        }
                        return Ok(code, MessageCode.LIKE_USER_DATETIME, new JObject { ["date_time"] = liked.ToString("o") }.ToString(Formatting.None));
                    });
                case OperationCode.UpdateFacebookUserInfo:
                    {
                        // A Facebook account another game account holds is offered back (level and coins); a free one is linked.
                        string facebookId = (string)JObject.Parse(request.String(MessageCode.FACEBOOK))["id"];
                        var owner = Users.FirstOrDefault(u => u != user && !string.IsNullOrEmpty(facebookId) && u.FacebookId == facebookId);
                        if (owner == null) user.FacebookId = facebookId;
                        return Ok(code, MessageCode.FACEBOOK_PROFILE, Json(new FacebookResponse(owner != null, user.Coin, owner?.Level ?? 0, owner?.Coin ?? 0)));
                    }

                // Shop and billing: nothing bought is ever paid for.
                case OperationCode.GetProductList:
                    return Ok(code, MessageCode.PRODUCT_LIST, Json(Products));
                case OperationCode.Purchase:
                    {
                        var answer = Ok(code, MessageCode.SALE_INFO, Json(new SaleInfo(Sale, null)));
                        if (request.Has(MessageCode.PACKAGE)) answer[(byte)MessageCode.PURCHASED] = new JObject { ["paid"] = false, ["coin"] = user.Coin }.ToString(Formatting.None);
                        return answer;
                    }
                case OperationCode.CreateProductPurchase:
                case OperationCode.CreateOrbPurchase:
                case OperationCode.CreateBankruptOfferPurchase:
                case OperationCode.CREATE_SEASON_PRODUCT_PURCHASE:
                case OperationCode.CREATE_PIGGY_PRODUCT_PURCHASE:
                    return Ok(code, MessageCode.PRODUCT_PURCHASE_ID, nextPurchaseId++);
                case OperationCode.FinishProductPurchase:
                case OperationCode.FinishOrbPurchase:
                case OperationCode.FinishBankruptOfferPurchase:
                case OperationCode.FINISH_SEASON_PRODUCT_PURCHASE:
                case OperationCode.FINISH_PIGGY_PRODUCT_PURCHASE:
                    return null;
                case OperationCode.FailedProductPurchase:
                case OperationCode.FailedOrbPurchase:
                case OperationCode.FailedBankruptOfferPurchase:
                case OperationCode.FAILED_SEASON_PRODUCT_PURCHASE:
                case OperationCode.FAILED_PIGGY_PRODUCT_PURCHASE:
                    return Ok(code);
                case OperationCode.PAYMENT_WELCOME_REWARD:
                    {
                        // The welcome coins are paid once; the answer is what was paid.
                        long paid = user.WelcomeCoin;
                        user.Coin += paid;
                        user.WelcomeCoin = 0;
                        return Ok(code, MessageCode.LAST_BUY_THE_COIN, paid);
                    }
                case OperationCode.UpdateFirstBuyViewCount:
                case OperationCode.SubscribeSubscription:
                    return Ok(code);
                case OperationCode.GetShopBonusInfo:
                    return Ok(code, MessageCode.SHOP_BONUS_INFO, Json(ShopBonus(user)));
                case OperationCode.CollectShopBonus:
                    if (!ShopBonus(user).IsAvailable) return null;
                    user.Coin += ShopBonusCoin;
                    user.LastShopBonus = DateTime.UtcNow;
                    return Ok(code, MessageCode.SHOP_BONUS_INFO, Json(ShopBonus(user)));

                // Piggy bank: a free bank (type 0) breaks into coins; the gold bank it offers next is bought.
                case OperationCode.GET_PIGGY_BANK_INFO:
                    return Ok(code, MessageCode.USER_PIGGY_BANK, Json(PiggyBank(user)));
                case OperationCode.GET_PIGGY_BANK_LIST:
                    return Ok(code, MessageCode.PIGGY_BANK_LIST, Json(new[] { PiggyOffer }));
                case OperationCode.BREAK_THE_PIGGY_BANK:
                    {
                        var bank = PiggyBank(user);
                        if (bank.Type != 0 || bank.Balance == 0) return null;
                        user.Coin += bank.BonusBalance;
                        user.PiggyBalance = 0;
                        return Ok(code, MessageCode.BREAK_THE_PIGGY_BANK_RESPONSE, Json(new BreakThePiggyBankResponse(user.Coin, PiggyBank(user), PiggyOffer)));
                    }

                // Bankrupt offers.
                case OperationCode.GetFreeBankruptOffer:
                    if (user.Coin >= Slots[0].BetTable[0]) return null;
                    user.Coin += FreeBankruptCoin;
                    return Ok(code, MessageCode.LAST_BUY_THE_COIN, user.Coin);
                case OperationCode.SelectBankruptOffer:
                    {
                        var offer = BankruptOffers.FirstOrDefault(o => o.ProductId == request.Int(MessageCode.PRODUCT_ID) && o.Type == BankruptOffer.OfferType.FREE_SPIN);
                        if (offer == null || user.Coin >= Slots[0].BetTable[0]) return null;
                        user.BankruptSpins = offer.Spin;
                        user.BankruptBet = offer.Bet;
                        user.BankruptAccCoin = 0;
                        return Ok(code);
                    }

                // Bonuses.
                case OperationCode.GetSpecialBonusInfo:
                    return Ok(code, MessageCode.SPECIAL_BONUS_INFO, Json(SpecialBonus(user)));
                case OperationCode.CollectSpecialBonus:
                    if (!SpecialBonus(user).IsAvailable) return null;
                    user.Coin += SpecialBonusCoin;
                    user.LastSpecialBonus = DateTime.UtcNow;
                    // The client reads the answer as the bonus's new state and adds the coins itself.
                    return Ok(code, MessageCode.SPECIAL_BONUS_RESULT, Json(SpecialBonus(user)));
                case OperationCode.CollectDailyBonus:
                    if (user.LastDailyBonus.Date == DateTime.UtcNow.Date) return null;
                    user.Coin += DailyBonusCoin;
                    user.LastDailyBonus = DateTime.UtcNow;
                    return Ok(code, MessageCode.DAILY_BONUS, new JObject { ["coin"] = user.Coin.ToString() }.ToString(Formatting.None));
                case OperationCode.CollectWheel:
                    {
                        if (user.LastWheel.Date == DateTime.UtcNow.Date) return null;
                        user.LastWheel = DateTime.UtcNow;
                        int hit = random.Next(WheelPrices.Length);
                        long win = WheelPrices[hit];
                        user.Coin += win;
                        return Ok(code, MessageCode.WHEEL_RESULT, Json(new WheelResult(win, hit, user.Coin)));
                    }

                // Lottery.
                case OperationCode.Lottery:
                    return BetLottery(user, request);
                case OperationCode.CollectLottery:
                    return CollectLottery(user, request);

                // Mail.
                case OperationCode.GET_USER_MAIL_LIST:
                    return Ok(code, MessageCode.USER_MAIL_LIST, Json(user.Mails));
                case OperationCode.CHECK_USER_MAIL:
                    return Mail(user, request, mail => { mail.Checked = true; return Ok(code); });
                case OperationCode.CHECK_COIN_TO_MAIL:
                    return Mail(user, request, mail =>
                    {
                        if (mail.Received) return null;
                        mail.Received = true;
                        mail.Checked = true;
                        user.Coin += mail.Data;
                        return Ok(code, MessageCode.CHECK_COIN_TO_MAIL, new JObject { ["new_coin"] = user.Coin }.ToString(Formatting.None));
                    });
                case OperationCode.DELETE_USER_MAIL:
                    return Mail(user, request, mail => { user.Mails.Remove(mail); return Ok(code); });

                // Questions and answers.
                case OperationCode.CREATE_QNA:
                    {
                        var asked = JObject.Parse(request.String(MessageCode.CREATE_QNA));
                        var topic = new QnATopic(user.Questions.Count + 1, (int?)asked["category"] ?? 0, (string)asked["email"] ?? "", (int?)asked["reply_topic_id"] ?? 0);
                        topic.SetStatus((int)QnATopic.QNAStatus.QNA_STATUS_ONLY_QUESTION);
                        topic.SetQuestionMessage(new QnAMessage(1, (int)QnAMessage.QNAMessageType.QNA_TYPE_QUESTION, (string)asked["message"] ?? "", 0, false, true, DateTime.UtcNow));
                        topic.SetAnswerMessage(new QnAMessage[0]);
                        user.Questions.Add(topic);
                        return Ok(code);
                    }
                case OperationCode.GET_QNA_LIST:
                    // Support answers the questions asked since the list was last read.
                    foreach (var asked in user.Questions.Where(q => q.AnswerMessage.Length == 0))
                    {
                        asked.SetStatus((int)QnATopic.QNAStatus.QNA_STATUS_ANSWER);
                        asked.SetAnswerMessage(new[] { new QnAMessage(2, (int)QnAMessage.QNAMessageType.QNA_TYPE_ANSWER, SupportAnswer, 0, false, false, DateTime.UtcNow) });
                    }
                    return Ok(code, MessageCode.QNA_LIST, Json(user.Questions));
                case OperationCode.GET_FAQ_LIST:
                    return Ok(code, MessageCode.FAQ_LIST, Json(new GetFAQListResponse(Faqs, user.Questions.Count > 0)));
                case OperationCode.COLLECT_QNA_REWARD_COIN:
                    return Ok(code, MessageCode.LAST_BUY_THE_COIN, 0L);
                case OperationCode.DELETE_QNA:
                    user.Questions.RemoveAll(q => q.Id == request.Int(MessageCode.TOPIC_ID));
                    return Ok(code);

                // Coupons: one coupon event runs, each user claims its coupon once; it lasts its days from the claim.
                case OperationCode.GET_EVENT_COUPON:
                    return Ok(code, MessageCode.EVENT_COUPON, user.CouponEnd == null ? Json(CouponEvent) : "null");
                case OperationCode.RECEIVE_EVENT_COUPON:
                    if (user.CouponEnd != null) return null;
                    user.CouponEnd = DateTime.UtcNow.AddDays(CouponEvent.CouponData.ExpiryDate);
                    return Ok(code, MessageCode.USER_COUPON, Json(UserCoupon(user)));

                // Settings and the rest.
                case OperationCode.SET_USER_PUSH_ON_OFF:
                    user.PushOn = request.Bool(MessageCode.USER_PUSH);
                    return Ok(code);
                case OperationCode.SET_AGREE_LICENSE:
                    user.AgreedLicense = true;
                    return Ok(code);
                case OperationCode.DID_RATE_US:
                    user.RatedUs = true;
                    return Ok(code);
            }
            return null;
        }

        private OperationResponse Spin(PhotonClientStandIn client, User user, Request request)
        {
            var slot = Slots.FirstOrDefault(s => s.Uuid == request.String(MessageCode.UUID));
            if (slot == null) return null;
            // The client sends the bet of one line (SlotBet.Bet); the spin costs it on every line.
            // Machines bet by symbol send each symbol's credits: the bet is then one credit's.
            var symbolBet = request.Value(MessageCode.SYMBOL_BET) as int[];
            long bet = request.Int(MessageCode.BET) * (symbolBet != null ? symbolBet.Sum() : slot.Lines.Length);
            if (bet <= 0) return null;
            int freeSpins = FreeSpinsOf(user, slot);
            bool freeSpin = freeSpins > 0;
            // A bankrupt offer's spins (spin type 1) are free, at the offer's bet.
            bool bankruptSpin = !freeSpin && request.Int(MessageCode.SPIN_TYPE) == 1 && user.BankruptSpins > 0;
            if (bankruptSpin) bet = user.BankruptBet;
            // A respin is paid by the spin before it: it costs nothing and plays no free spin.
            int[] held;
            PhoenixRespin phoenix;
            bool respin = user.Respins.Remove(slot.Uuid, out held) | (user.PhoenixRespins.TryGetValue(slot.Uuid, out phoenix) && phoenix.Left > 0);
            if (!freeSpin && !bankruptSpin && !respin && bet > user.Coin) return null;

            // FortunePhoenix's debug "Bankrupt" (-300, Slot16Debug) comes added to the other choices checked: below zero, they are the rest.
            int debug = request.Int(MessageCode.DEBUG);
            bool bankrupt = slot.Id == 16 && debug < 0;
            if (bankrupt) debug += 300;
            // The multiplier its free spins were won with; RedWall's locked wilds of its free spins, kept while they last.
            int multiplier = freeSpin ? user.FreeSpinMultipliers.GetValueOrDefault(slot.Uuid) : 0;
            int[] wilds = null;
            if (slot.Id == 2 && freeSpin && !user.LockedWilds.TryGetValue(slot.Uuid, out wilds)) user.LockedWilds[slot.Uuid] = wilds = new int[slot.RowCount * slot.ReelCount];
            var outcome = slot.Spin(bet, debug, request.Value(MessageCode.DEBUG_STOP_INDEX) as int[], random, symbolBet, freeSpin, held, wilds, slot.Id == 6 ? Math.Max(1, multiplier) : 1);
            // MonkeyKing's and CutieCat's free spins won open their pick (SelectBonus).
            if (outcome.NewFreeSpins > 0 && !freeSpin && (slot.Id == 3 || slot.Id == 9)) user.PicksOffered.Add(slot.Uuid);
            if (outcome.Held != null) user.Respins[slot.Uuid] = outcome.Held;
            if (slot.Id == 16)
            {
                phoenix = slot.Respin(phoenix, bet, debug, freeSpin, outcome);
                if (phoenix != null) user.PhoenixRespins[slot.Uuid] = phoenix;
                else user.PhoenixRespins.Remove(slot.Uuid);
            }
            if (slot.Id == 22)
            {
                int fullMoonSpins;
                user.FullMoonSpins.TryGetValue(slot.Uuid, out fullMoonSpins);
                user.FullMoonSpins[slot.Uuid] = slot.FullMoon(fullMoonSpins, request.Int(MessageCode.DEBUG), freeSpin, outcome, random);
            }
            if (slot.Id == 12)
            {
                int jackpotReady;
                user.TriggerLevels.TryGetValue(slot.Uuid, out jackpotReady);
                user.TriggerLevels[slot.Uuid] = slot.GangxiJackpot(jackpotReady > 0, bet, outcome) ? 1 : 0;
            }
            if (slot.Id == 15 || slot.Id == 17 || slot.Id == 18)
            {
                int triggerLevel;
                user.TriggerLevels.TryGetValue(slot.Uuid, out triggerLevel);
                user.TriggerLevels[slot.Uuid] = slot.Trigger(triggerLevel, request.Int(MessageCode.DEBUG), outcome);
            }
            if (slot.Id == 4)
            {
                int charge;
                user.TriggerLevels.TryGetValue(slot.Uuid, out charge);
                user.TriggerLevels[slot.Uuid] = slot.Charge(charge, request.Int(MessageCode.DEBUG), bet, freeSpin, outcome);
            }
            // A free spin pays its lines' win times the multiplier its free spins were won with; MonkeyKing's only when a peach
            // hits, and its line-hit text shows the normal win without its jackpot (MonkeyKingSlotManager.HitEventWin); GoldenDragon's only on its wilds' lines (Spin).
            long normalWin = outcome.TotalWin - (slot.Id == 3 ? outcome.Own.Value<long>("jackpot_win") : 0);
            bool peachHit = slot.Id == 3 && freeSpin && user.PeachStages.ContainsKey(slot.Uuid) && slot.Peaches(user.PeachStages[slot.Uuid], outcome);
            if (multiplier > 0 && slot.Id != 6 && (slot.Id != 3 || peachHit)) outcome.Own["multi_win"] = outcome.TotalWin *= multiplier;
            if ((outcome.Own["BonusMultiplier"] ?? outcome.Own["wild_multiplier"]) is JToken won) user.FreeSpinMultipliers[slot.Uuid] = (int)won;
            if (respin) { }
            else if (freeSpin) freeSpins--;
            else if (bankruptSpin) { user.BankruptSpins--; user.BankruptAccCoin += outcome.TotalWin; }
            else user.Coin -= bet;
            freeSpins += outcome.NewFreeSpins;
            user.FreeSpins[slot.Uuid] = freeSpins;
            if (freeSpins == 0) { user.FreeSpinMultipliers.Remove(slot.Uuid); user.LockedWilds.Remove(slot.Uuid); }
            // The free spins played of the round, this one counted (FortuneIngotsFreeSpinManager.SetFreeSpin reads a count); 0 outside free spins.
            int played;
            user.FreeSpinsPlayed.TryGetValue(slot.Uuid, out played);
            played = freeSpin ? played + (respin ? 0 : 1) : 0;
            user.FreeSpinsPlayed[slot.Uuid] = freeSpins > 0 ? played : 0;
            user.Coin += outcome.TotalWin + outcome.PaidBeside;
            // Its "Bankrupt": the paid spin leaves the user bankrupt, no coins (its answer's coin), as the bankrupt offer asks
            // (SelectBankruptOffer, GetFreeBankruptOffer).
            if (bankrupt && !freeSpin && !bankruptSpin && !respin) user.Coin = 0;
            user.PiggyBalance += bet / 100;
            slot.Pot += bet / 100;
            if (!freeSpin && !bankruptSpin && !respin) user.Exp += bet; // exp comes with the coins bet; free spins earn none
            // each level reached pays its reward, LevelUpCoin a level, beside the spin's win.
            var levelUpRewards = new JArray();
            while (user.Exp >= user.ExpToNextLevel)
            {
                user.Exp -= user.ExpToNextLevel;
                user.Level++;
                user.Coin += user.Level * LevelUpCoin;
                levelUpRewards.Add(new JObject { ["level"] = user.Level, ["type"] = 0, ["coin"] = user.Level * LevelUpCoin, ["sb"] = 0, ["exp"] = 0, ["new_bet"] = false });
            }

            var result = new JObject
            {
                ["reel_stop"] = JArray.FromObject(outcome.ReelStop),
                ["paylines"] = new JArray(outcome.Paylines),
                ["scatter_count"] = outcome.ScatterCount,
                ["exp"] = user.Exp,
                ["exp_2x"] = false,
                ["level"] = user.Level,
                ["levelup_rewards"] = levelUpRewards,
                ["coin"] = user.Coin,
                ["total_win"] = outcome.TotalWin,
                ["normal_win"] = normalWin,
                ["free_spin"] = freeSpins,
                ["new_free_spin"] = outcome.NewFreeSpins,
                ["played_free_spin"] = played,
                ["jackpot_count"] = 0,
                ["jackpot_win"] = 0,
                ["max_bet"] = slot.BetTable.Last(),
                ["pot"] = slot.Pot,
                ["progressive_delta"] = 0,
                ["user_piggy_bank"] = JObject.FromObject(PiggyBank(user)),
                ["bankrupt_remaining_count"] = user.BankruptSpins,
                ["bankrupt_acc_coin"] = user.BankruptAccCoin,
            };
            slot.AddOwnFields(result);
            foreach (var field in outcome.Own) result[field.Key] = field.Value;
            var answer = Ok(OperationCode.Spin, MessageCode.SPIN, result.ToString(Formatting.None));
            answer[(byte)MessageCode.ASSETS] = new JObject { ["coin"] = user.Coin }.ToString(Formatting.None);
            OthersSpin(client, slot);
            if (slotOf.ContainsKey(client))
                client.SendEvent((byte)EventCode.SLOT_PROGRESSIVE, new Dictionary<byte, object> { { (byte)MessageCode.SLOT_PROGRESSIVE, slot.Pot } });
            return answer;
        }

        /// <summary>The pick after a free-spin trigger: the picked button's free spins are added to the machine being played.</summary>
        private OperationResponse SelectBonus(PhotonClientStandIn client, User user, Request request)
        {
            string uuid;
            if (!slotOf.TryGetValue(client, out uuid)) return null;
            int bonus = request.Int(MessageCode.BONUS);
            PhoenixRespin phoenix;
            if (user.PhoenixRespins.Remove(uuid, out phoenix))
            {
                // FortunePhoenix's pick (FortunePhoenixFreespinManager.HandleSelectBonus): the free spins its spin won (1), or (0) the respin
                // that spin offered instead; the client counts either from free_spin.
                if (bonus == 0)
                {
                    user.FreeSpins[uuid] = 0;
                    phoenix.Left = SlotMachine.PickRespins;
                    user.PhoenixRespins[uuid] = phoenix;
                }
                return Ok(OperationCode.SelectBonus, MessageCode.BONUS, new JObject { ["free_spin"] = bonus == 0 ? phoenix.Left : user.FreeSpins[uuid] }.ToString(Formatting.None));
            }
            // Refused when no pick was offered.
            if (!user.PicksOffered.Remove(uuid)) return null;
            user.FreeSpins[uuid] = (user.FreeSpins.ContainsKey(uuid) ? user.FreeSpins[uuid] : 0) + 5 + bonus * 5;
            var peaches = Enumerable.Range(0, 5).Select(i => i <= bonus ? 1 : 0);
            // MonkeyKing's choices, buttons 8x, 5x and 3x (MonkeyKingBonusSelectManager.SetBonus): the multiplier a peach's hit pays, and its peaches' stages.
            if (uuid == Slots.Single(slot => slot.Id == 3).Uuid)
            {
                user.FreeSpinMultipliers[uuid] = new[] { 8, 5, 3 }[bonus];
                user.PeachStages[uuid] = peaches.ToArray();
            }
            return Ok(OperationCode.SelectBonus, MessageCode.BONUS, new JObject { ["free_spin"] = user.FreeSpins[uuid], ["peach_status"] = JArray.FromObject(peaches) }.ToString(Formatting.None));
        }

        private SlotJackpotInfo[] JackpotInfoList(long[] old)
        {
            // each machine's one progressive jackpot, its pot and the one the client was last told (type 2 shows one, JackpotProgressive.Init).
            return Slots.Select((slot, i) => new SlotJackpotInfo { slotId = slot.Id, linkedId = 0, mJackpotType = 2, lobbyRoomType = (int)ELobbyRoomType.NORMAL, JackpotBalanceList = new[] { slot.Pot }, OldJackpotBalanceList = new[] { old[i] } }).ToArray();
        }

        /// <summary>The pots each user's client was last told by SLOT_PROGRESSIVE_INFO (at first, those of its first lobby status).</summary>
        private readonly Dictionary<User, long[]> toldPots = new Dictionary<User, long[]>();
        /// <summary>The clients in the lobby: answered their sign-in or lobby status, and no room joined since.</summary>
        private readonly HashSet<PhotonClientStandIn> inLobby = new HashSet<PhotonClientStandIn>();

        private long[] Told(User user)
        {
            if (!toldPots.ContainsKey(user)) toldPots[user] = Slots.Select(slot => slot.Pot).ToArray();
            return toldPots[user];
        }

        /// <summary>A client in the lobby is told the pots when they changed since it was last told, with the balances it was told then.</summary>
        private void TellPots(PhotonClientStandIn client, User user)
        {
            if (Told(user).SequenceEqual(Slots.Select(slot => slot.Pot))) return;
            client.SendEvent((byte)EventCode.SLOT_PROGRESSIVE_INFO, new Dictionary<byte, object> { { (byte)MessageCode.JACKPOT_INFO_LIST, Json(JackpotInfoList(Told(user))) } });
            toldPots[user] = Slots.Select(slot => slot.Pot).ToArray();
        }

        /// <summary>The coupon the user claimed, its time left counted from now (UserCoupon.EndTick).</summary>
        private static UserCoupon UserCoupon(User user)
        {
            return new UserCoupon(1, CouponEvent.CouponData, user.CouponEnd.Value);
        }

        private UserPiggyBank PiggyBank(User user)
        {
            return new UserPiggyBank(user.Id, 1, 0, 0.01f, 1, user.PiggyBalance, DateTime.UtcNow.AddDays(7), "", DateTime.UtcNow);
        }

        private PRIVORA.Data.SpecialBonus SpecialBonus(User user)
        {
            long elapsed = (long)Math.Min(SpecialBonusSeconds, (DateTime.UtcNow - user.LastSpecialBonus).TotalSeconds);
            return new PRIVORA.Data.SpecialBonus(elapsed >= SpecialBonusSeconds, SpecialBonusCoin, SpecialBonusSeconds, elapsed, SpecialBonusSeconds - elapsed);
        }

        private PRIVORA.Data.ShopBonus ShopBonus(User user)
        {
            long elapsed = (long)Math.Min(SpecialBonusSeconds, (DateTime.UtcNow - user.LastShopBonus).TotalSeconds);
            return new PRIVORA.Data.ShopBonus(elapsed >= SpecialBonusSeconds, ShopBonusCoin, SpecialBonusSeconds, elapsed, SpecialBonusSeconds - elapsed);
        }

        private OperationResponse Other(int userId, Func<User, OperationResponse> answer)
        {
            var other = Users.FirstOrDefault(u => u.Id == userId);
            return other == null ? null : answer(other);
        }

        private OperationResponse Mail(User user, Request request, Func<UserMail, OperationResponse> answer)
        {
            var mail = user.Mails.FirstOrDefault(m => m.Id == request.Int(MessageCode.USER_MAIL_ID));
            return mail == null ? null : answer(mail);
        }

        private static string Json(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        private static OperationResponse Ok(byte code)
        {
            return new OperationResponse { OperationCode = code, ReturnCode = ReturnCode.SUCCESS };
        }

        private static OperationResponse Ok(byte code, MessageCode key, object payload)
        {
            var response = Ok(code);
            response[(byte)key] = payload;
            return response;
        }

        private static void Refuse(PhotonClientStandIn client, byte code, string message)
        {
            client.SendOperationResponse(new OperationResponse { OperationCode = code, ReturnCode = ReturnCode.EVENT_SERVER_ERROR, DebugMessage = message });
        }

        /// <summary>A request's parameters, keyed by MessageCode.</summary>
        private class Request
        {
            private readonly Dictionary<byte, object> parameters;

            public Request(Dictionary<byte, object> parameters) { this.parameters = parameters; }

            public bool Has(MessageCode key) { return parameters.ContainsKey((byte)key); }
            public object Value(MessageCode key) { object value; parameters.TryGetValue((byte)key, out value); return value; }
            public string String(MessageCode key) { var value = Value(key); return value == null ? null : value.ToString(); }
            public int Int(MessageCode key) { var value = Value(key); return value == null ? 0 : Convert.ToInt32(value); }
            public bool Bool(MessageCode key) { var value = Value(key); return value != null && Convert.ToBoolean(value); }
        }
    }
}
