/// <summary>
/// The game's operations that NetworkManager sends under these names and that have no entry among
/// the named codes in OperationCode.cs; they take the free values of the game's range (100 to 195).
/// </summary>
public partial class OperationCode
{
	public const byte GET_PIGGY_BANK_INFO = 109;
	public const byte BREAK_THE_PIGGY_BANK = 118;
	public const byte GET_PIGGY_BANK_LIST = 135;
	public const byte CREATE_SEASON_PRODUCT_PURCHASE = 137;
	public const byte FINISH_SEASON_PRODUCT_PURCHASE = 143;
	public const byte FAILED_SEASON_PRODUCT_PURCHASE = 144;
	public const byte CREATE_PIGGY_PRODUCT_PURCHASE = 153;
	public const byte FINISH_PIGGY_PRODUCT_PURCHASE = 164;
	public const byte FAILED_PIGGY_PRODUCT_PURCHASE = 165;
	public const byte GET_USER_MAIL_LIST = 166;
	public const byte CHECK_USER_MAIL = 167;
	public const byte CHECK_COIN_TO_MAIL = 168;
	public const byte DELETE_USER_MAIL = 169;
	public const byte FIRST_BUY_POPUP = 170;
	public const byte GET_SEASON_OFFER_INFO = 171;
	public const byte DID_RATE_US = 172;
	public const byte PAYMENT_WELCOME_REWARD = 173;
	public const byte CREATE_QNA = 174;
	public const byte GET_QNA_LIST = 175;
	public const byte GET_FAQ_LIST = 176;
	public const byte COLLECT_QNA_REWARD_COIN = 177;
	public const byte DELETE_QNA = 178;
	public const byte READ_QNA_ANSWER_MESSAGE = 179;
	public const byte GET_EVENT_COUPON = 180;
	public const byte RECEIVE_EVENT_COUPON = 181;
	public const byte SET_USER_PUSH_ON_OFF = 182;
	public const byte SET_ACTION_LOG = 183;
	public const byte SET_AGREE_LICENSE = 184;
}
