/*
 * Gives names to the one-byte codes that identify each operation, so calling code can refer to an
 * operation by name instead of by its number. Each value here is a distinct byte. Two names that
 * shared a value could not be told apart, so a new constant must pick an unused number. The class
 * is partial, so the full set of codes may be spread across several files.
 */
using System;

public partial class OperationCode
{
	/// <summary>
	/// Obsolete without the error flag only raises a compiler warning where the constant is used.
	/// The value 250 stays taken, so it should not be given to a new code.
	/// </summary>
	[Obsolete("Exchanging encrpytion keys is done internally in the lib now. Don't expect this operation-result.")]
	public const byte ExchangeKeysForEncryption = 250;

	[Obsolete]
	public const byte Join = 255;

	/// <summary>
	/// The codes from 217 to 255 form a high block. In this file that block is not contiguous: 223,
	/// 224, 232–247 and 249 are unused.
	/// </summary>
	public const byte AuthenticateOnce = 231;

	public const byte Authenticate = 230;

	public const byte JoinLobby = 229;

	public const byte LeaveLobby = 228;

	public const byte CreateGame = 227;

	public const byte JoinGame = 226;

	public const byte JoinRandomGame = 225;

	public const byte Leave = 254;

	public const byte RaiseEvent = 253;

	public const byte SetProperties = 252;

	public const byte GetProperties = 251;

	public const byte ChangeGroups = 248;

	public const byte FindFriends = 222;

	public const byte GetLobbyStats = 221;

	public const byte GetRegions = 220;

	public const byte WebRpc = 219;

	public const byte ServerSettings = 218;

	public const byte GetGameList = 217;

	/// <summary>
	/// The second block starts at 100 and runs up to 195 with gaps. In this file 109, 118, 135,
	/// 137, 143, 144, 153, 164–188, 192 and 193 are unused.
	/// </summary>
	public const byte GetSlotList = 100;

	public const byte GetSlotInfo = 101;

	public const byte GetSlotDetail = 102;

	public const byte Spin = 103;

	public const byte Login = 104;

	public const byte SelectBonus = 105;

	public const byte GetProfile = 106;

	public const byte GetNearPlayer = 107;

	public const byte GetFriends = 108;

	public const byte AddFriend = 110;

	public const byte RemoveFriend = 111;

	public const byte UpdateProfile = 112;

	public const byte AcceptFriend = 113;

	public const byte LikeUser = 114;

	public const byte GetProductList = 115;

	public const byte Purchase = 116;

	public const byte GetSaleInfo = 117;

	public const byte GetOrbInfo = 119;

	public const byte Orb = 120;

	public const byte GetSpecialBonusInfo = 121;

	public const byte CollectSpecialBonus = 122;

	public const byte Lottery = 123;

	public const byte GetWinLotteryInfo = 124;

	public const byte CreateClub = 125;

	public const byte JoinClub = 126;

	public const byte ExitClub = 127;

	public const byte DeleteClub = 128;

	public const byte UpdateLanguage = 129;

	public const byte CancelFriend = 130;

	public const byte UpdateFacebookUserInfo = 131;

	public const byte GetPlayerProfile = 132;

	public const byte PurchaseFirstOffer = 133;

	public const byte PurchaseSeasonOffer = 134;

	public const byte CollectDailyBonus = 136;

	public const byte GetLobbyStatus = 138;

	public const byte UpdatePicture = 139;

	public const byte CollectLottery = 140;

	public const byte CollectWheel = 141;

	public const byte GetBankruptOffer = 142;

	public const byte UpdateFirstBuyViewCount = 145;

	public const byte SubscribeSubscription = 146;

	public const byte GetShopBonusInfo = 147;

	public const byte CollectShopBonus = 148;

	public const byte SelectBankruptOffer = 149;

	public const byte GetFreeBankruptOffer = 150;

	public const byte CreateUserQuestion = 151;

	public const byte GetUserQuestionWithAnswer = 152;

	public const byte CollectQuestionRewardCoin = 154;

	/// <summary>
	/// Product, orb and bankrupt-offer purchases each get their own create, finish and failed
	/// codes, so one code never serves two purchase kinds.
	/// </summary>
	public const byte CreateProductPurchase = 155;

	public const byte UpdateProductPurchaseStatus = 156;

	public const byte FinishProductPurchase = 157;

	public const byte CreateOrbPurchase = 158;

	public const byte UpdateOrbPurchaseStatus = 159;

	public const byte FinishOrbPurchase = 160;

	public const byte FailedProductPurchase = 161;

	public const byte FailedOrbPurchase = 162;

	public const byte GetBundleInfoList = 163;

	public const byte CreateBankruptOfferPurchase = 189;

	public const byte FinishBankruptOfferPurchase = 190;

	public const byte FailedBankruptOfferPurchase = 191;

	/// <summary>
	/// Spin_v2 has its own value rather than reusing 103, so Spin and Spin_v2 stay separate
	/// operations.
	/// </summary>
	public const byte Spin_v2 = 194;

	public const byte GetSlotDetail_v2 = 195;
}
