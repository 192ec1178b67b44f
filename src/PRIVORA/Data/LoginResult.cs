/*
 * Holds everything the server returns for a login. Newtonsoft.Json maps each snake_case JSON key
 * onto a typed member. Every property has a private setter, and the JsonProperty attribute on each
 * lets Json.NET fill it during deserialization. The public Set methods let other code build or
 * patch the same object by hand. The class does no checking of its own: a key missing from the
 * JSON leaves its member at the type default, which is null for objects and arrays and 0 or false
 * for numbers and flags.
 */
using Newtonsoft.Json;

using ExitGames.Client.Photon;

namespace PRIVORA.Data
{
    public class LoginResult
    {
        /// <summary>
        /// Json.NET uses this public parameterless constructor to create the object before it
        /// assigns the keyed members, and it leaves every member at its type default.
        /// </summary>
        public LoginResult()
        {

        }

        /// <summary>
        /// Id and Session are written together by SetSession, so code that fills the object by hand
        /// sets the pair in one step.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public int Id { get; private set; }

        [JsonProperty(PropertyName = "session")]
        public string Session { get; private set; }

        [JsonProperty(PropertyName = "user_profile")]
        public UserProfile UserProfile { get; private set; }

        [JsonProperty(PropertyName = "special_bonus")]
        public SpecialBonus SpecialBonus { get; private set; }

        [JsonProperty(PropertyName = "orb")]
        public UserOrb Orb { get; private set; }

        [JsonProperty(PropertyName = "facebook_user_info")]
        public FacebookUserInfo FacebookUserInfo { get; private set; }

        [JsonProperty(PropertyName = "season_offer")]
        public SeasonOffer SeasonOffer { get; private set; }

        [JsonProperty(PropertyName = "wheel_info")]
        public WheelInfo WheelInfo { get; private set; }

        /// <summary>
        /// Array members such as this one stay null, not empty, when their key is absent, so
        /// callers check for null before reading Length.
        /// </summary>
        [JsonProperty(PropertyName = "lottery_draw_result")]
        public LotteryDrawResult[] LotteryDrawResultArray { get; private set; }

        [JsonProperty(PropertyName = "subscribe_deliver")]
        public SubscribeDeliver SubscribeDeliver { get; private set; }

        [JsonProperty(PropertyName = "bankrupt_offer")]
        public BankruptOffer[] BankruptOfferList { get; private set; }

        [JsonProperty(PropertyName = "disconnected_reward")]
        public DisconnectedReward DisconnectedReward { get; private set; }

        [JsonProperty(PropertyName = "friend_list")]
        public PlayerProfile[] FriendList { get; private set; }

        /// <summary>
        /// This is a long because bet and coin amounts can go past the int range.
        /// </summary>
        [JsonProperty(PropertyName = "max_bet")]
        public long MaxBet { get; private set; }

        /// <summary>
        /// It is exposed as a raw int, and this class gives its values no meaning.
        /// </summary>
        [JsonProperty(PropertyName = "upd_st")]
        public int UpdateStatus { get; private set; }

        [JsonProperty(PropertyName = "ui_season_event")]
        public int UiSeasonEvent { get; private set; }

        [JsonProperty(PropertyName = "event_popup_list")]
        public EventPopupData[] EventPopupList { get; private set; }

        [JsonProperty(PropertyName = "new_mail_count")]
        public int NewMailCount { get; private set; }

        /// <summary>
        /// It is kept as a bare int array, and this class attaches no meaning to its entries.
        /// </summary>
        [JsonProperty(PropertyName = "special_popup")]
        public int[] SpecialPopup { get; private set; }

        [JsonProperty(PropertyName = "sale_button")]
        public int SaleButton { get; private set; }

        /// <summary>
        /// userCoupon and piggyBank start with a lower-case letter, unlike the other properties, so
        /// code that refers to them must use that exact casing.
        /// </summary>
        [JsonProperty(PropertyName = "user_coupon")]
        public UserCoupon userCoupon { get; private set; }

        [JsonProperty(PropertyName = "iap_info")]
        public InAppPurchaseInfo[] InAppPurchaseInfo { get; private set; }

        [JsonProperty(PropertyName = "is_unread_qna")]
        public bool IsUnreadQnA { get; private set; }

        /// <summary>
        /// piggyBank and userPiggyBank come from separate keys and are set by separate methods, so
        /// one can change without the other.
        /// </summary>
        [JsonProperty(PropertyName = "piggy_bank")]
        public PiggyBank piggyBank { get; private set; }

        [JsonProperty(PropertyName = "user_piggy_bank")]
        public UserPiggyBank userPiggyBank { get; private set; }

        [JsonProperty(PropertyName = "fb_event_result")]
        public FacebookEventResult FacebookEventResult { get; private set; }

        /// <summary>
        /// WelcomeFreeCoin is a long with no converter attribute, so Json.NET uses its default
        /// number handling here.
        /// </summary>
        [JsonProperty(PropertyName = "welcome_free_coin")]
        public long WelcomeFreeCoin { get; private set; }

        [JsonProperty(PropertyName = "lobby_slot_betting")]
        public LobbySlotBetting[] LobbySlotBettingList { get; private set; }

        /// <summary>
        /// This key is mixed-case rather than snake_case. Json.NET matches it as written and falls
        /// back to a case-insensitive match when reading.
        /// </summary>
        [JsonProperty(PropertyName = "HighLimit_RequiredLevel")]
        public int HighLimit_RequiredLevel { get; private set; }

		/// <summary>
		/// Each SlotJackpotInfo in this array is built by Json.NET through its single-letter keys,
		/// so its private p_id is not filled on this path.
		/// </summary>
		[JsonProperty(PropertyName = "slot_jackpot_info_list")]
		public SlotJackpotInfo[] SlotJackpotInfoList{ get; private set; }

		[JsonProperty(PropertyName = "asset_info")]
		public AssetInfo AssetInfo{ get; private set; }

		/// <summary>
		/// The flag reads false when the key is absent, because that is the bool default.
		/// </summary>
		[JsonProperty(PropertyName = "license_agreement_required")]
		public bool LicenseAgreementRequired{ get; private set; }
			
        /// <summary>
        /// Both values are stored as given with no validation, so a negative id or a null session
        /// is accepted.
        /// </summary>
        public void SetSession(int id, string session)
        {
            Id = id;
            Session = session;
        }

        /// <summary>
        /// This setter and each one below assigns its argument to exactly one member, with no check
        /// and no effect on any other member.
        /// </summary>
        public void SetProfile(UserProfile profile)
        {
            UserProfile = profile;
        }

        public void SetSpecialBonus(SpecialBonus bonus)
        {
            SpecialBonus = bonus;
        }

        public void SetOrb(UserOrb orb)
        {
            Orb = orb;
        }

        public void SetFacebookUserInfo(FacebookUserInfo fui)
        {
            FacebookUserInfo = fui;
        }

        public void SetSeasonOffer(SeasonOffer offer)
        {
            this.SeasonOffer = offer;
        }

        public void SetWheelInfo(WheelInfo wheelInfo)
        {
            WheelInfo = wheelInfo;
        }

        public void SetLotteryDrawResultArray(LotteryDrawResult[] lotteryDrawResultArray)
        {
            LotteryDrawResultArray = lotteryDrawResultArray;
        }

        public void SetSubscribeDeliver(SubscribeDeliver subscribeDeliver)
        {
            this.SubscribeDeliver = subscribeDeliver;
        }

        public void SetBankruptOfferList(BankruptOffer[] bankruptOfferList)
        {
            BankruptOfferList = bankruptOfferList;
        }

    	public void SetDisconnectedReward(DisconnectedReward reward)
        {
            this.DisconnectedReward = reward;
        }

        public void SetFriendList(PlayerProfile[] friendList)
        {
            FriendList = friendList;
        }

        /// <summary>
        /// It takes a long to match MaxBet and does no range check, so zero or a negative bet is
        /// stored as is.
        /// </summary>
        public void SetMaxBet(long bet)
        {
            MaxBet = bet;
        }

        public void SetUpdateStatus(int stat)
        {
            UpdateStatus = stat;
        }

        public void SetUiSeasonEvent(int uievent)
        {
            UiSeasonEvent = uievent;
        }

        public void SetEventPopupList(EventPopupData[] eventPopupList)
        {
            EventPopupList = eventPopupList;
        }

        public void SetNewMailCount(int newMailCount)
        {
            NewMailCount = newMailCount;
        }

        public void SetSpecialPopup(int[] specialPopup)
        {
            SpecialPopup = specialPopup;
        }

        public void SetSaleButton(int saleButton)
        {
            SaleButton = saleButton;
        }

        public void SetUserCoupon(UserCoupon user_coupon)
        {
            userCoupon = user_coupon;
        }

        public void SetInAppPurchaseInfo(InAppPurchaseInfo[] info)
        {
            this.InAppPurchaseInfo = info;
        }

        public void SetIsUnreadQnA(bool is_unread_qna)
        {
            IsUnreadQnA = is_unread_qna;
        }

        public void SetPiggyBank(PiggyBank piggy)
        {
            piggyBank = piggy;
        }

        public void SetUserPiggyBank(UserPiggyBank user_piggy)
        {
            userPiggyBank = user_piggy;
        }

        public void SetFacebookEventResult(FacebookEventResult fber)
        {
            this.FacebookEventResult = fber;
        }

        public void SetWelcomeFreeCoin(long welcome_free_coin)
        {
            WelcomeFreeCoin = welcome_free_coin;
        }

        public void SetLobbySlotBettingList(LobbySlotBetting[] info)
        {
            LobbySlotBettingList = info;
        }

        public void SetHighLimitRequiredLevel(int level)
        {
            HighLimit_RequiredLevel = level;
        }

		public void SetSlotJackpotInfoList(SlotJackpotInfo[] slotJackpotInfoList)
		{
			SlotJackpotInfoList = slotJackpotInfoList;
		}


		public void SetAssetInfo(AssetInfo assetInfo)
		{
			AssetInfo = assetInfo;
		}

		/// <summary>
		/// Like every setter here, it changes only its own member, so a full refresh by hand means
		/// calling each setter in turn.
		/// </summary>
		public void SetLicenseAgreementRequired(bool flag)
		{
			LicenseAgreementRequired = flag;
		}
    }
}
