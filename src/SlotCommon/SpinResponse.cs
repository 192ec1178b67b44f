/*
 * Defines the reply that a spin request is deserialized into with Newtonsoft.Json. Each attributed
 * field takes the JSON key named in its attribute, and any key absent from the payload leaves its
 * field at the type default: 0, false or null. Each game namespace derives its own SpinResponse
 * from this class and adds game-specific fields. The nested PaylineWin, PickMode and Trigger
 * shapes are shared by those subclasses.
 */
using UnityEngine;

namespace SlotCommon {
	public class SpinResponse {

		/// <summary>
		/// This is null, not empty, when reel_stop is missing from the payload.
		/// </summary>
		[Newtonsoft.Json.JsonProperty (PropertyName="reel_stop")]  public int[] ReelStop;

		/// <summary>
		/// Each entry is one PaylineWin, and the Slot2 reply adds a second list of the same type.
		/// </summary>
		[Newtonsoft.Json.JsonProperty (PropertyName="paylines")]   public PaylineWin[] Paylines;

		[Newtonsoft.Json.JsonProperty (PropertyName="scatter_count")] public int ScatterCount;

		[Newtonsoft.Json.JsonProperty (PropertyName="exp")]   public long Exp;
		[Newtonsoft.Json.JsonProperty (PropertyName="exp_2x")]public bool Exp2X;
		[Newtonsoft.Json.JsonProperty (PropertyName="level")] public long Level; 

		/// <summary>
		/// Balances and wins are long, so amounts beyond the int range still fit.
		/// </summary>
		[Newtonsoft.Json.JsonProperty (PropertyName="coin")]      public long Coin;
		[Newtonsoft.Json.JsonProperty (PropertyName="total_win")] public long TotalWin;

		[Newtonsoft.Json.JsonProperty (PropertyName="free_spin")]      public int FreeSpin;
		[Newtonsoft.Json.JsonProperty (PropertyName="new_free_spin")]  public int NewFreeSpin;
		[Newtonsoft.Json.JsonProperty (PropertyName="played_free_spin")] public int PlayedFreeSpin;

		[Newtonsoft.Json.JsonProperty (PropertyName="jackpot_count")]  public int JackpotCount;
		[Newtonsoft.Json.JsonProperty (PropertyName="jackpot_win")]    public long JackpotWin;

		[Newtonsoft.Json.JsonProperty (PropertyName="overlay")]  public int[,] Overlay;
		[Newtonsoft.Json.JsonProperty (PropertyName="respin")]   public int Respin;
		[Newtonsoft.Json.JsonProperty (PropertyName="big_win_type")]  public int BigWinType;
		[Newtonsoft.Json.JsonProperty (PropertyName="levelup_rewards")] public PRIVORA.Data.LevelUpReward[] LevelupRewards;

		[Newtonsoft.Json.JsonProperty (PropertyName="max_bet")] public long MaxBet;

		[Newtonsoft.Json.JsonProperty (PropertyName="bankrupt_run")] public bool BankruptRun;
		[Newtonsoft.Json.JsonProperty (PropertyName="bankrupt_remaining_count")] public int BankruptRemainingCount;
		[Newtonsoft.Json.JsonProperty (PropertyName="bankrupt_acc_coin")] public long BankruptAccCoin;

		/// <summary>
		/// The field Progressive is read from the key pot, because lookup goes by the attribute and
		/// not by the C# name.
		/// </summary>
		[Newtonsoft.Json.JsonProperty (PropertyName="pot")] public long Progressive;

		[Newtonsoft.Json.JsonProperty (PropertyName="special_popup")] public int[] SpecialPopups;
		[Newtonsoft.Json.JsonProperty (PropertyName="user_piggy_bank")] public PRIVORA.Data.UserPiggyBank piggyBank;

		[Newtonsoft.Json.JsonProperty(PropertyName="speed_reel")] public int[] SpeedReel;

		[Newtonsoft.Json.JsonProperty (PropertyName="normal_win")] public long NormalWin;
		[Newtonsoft.Json.JsonProperty (PropertyName="multi_win")]  public long MultiWin;
		[Newtonsoft.Json.JsonProperty (PropertyName="progressive_delta")]  public long ProgressiveDelta;

		/// <summary>
		/// This field has no JsonProperty attribute, so Newtonsoft matches it by its member name.
		/// It stays false when that key is absent.
		/// </summary>
		public bool isFactoryCloud;


		public class PaylineWin {
			[Newtonsoft.Json.JsonProperty (PropertyName="line")] public int Line;
			/// <summary>
			/// A two-dimensional grid read from a JSON array of equal-length rows.
			/// </summary>
			[Newtonsoft.Json.JsonProperty (PropertyName="bitmap")] public int[,] Bitmap;
			[Newtonsoft.Json.JsonProperty (PropertyName="win")] public long Win;
			[Newtonsoft.Json.JsonProperty (PropertyName="symbol")] public int Symbol;
			[Newtonsoft.Json.JsonProperty (PropertyName="count")]  public int Count;
		}

		/// <summary>
		/// Used by the Slot4, Slot15, Slot17 and Slot18 replies, and Map here is a flat int array.
		/// </summary>
		public class PickMode {
			[Newtonsoft.Json.JsonProperty (PropertyName="type")] public int Type;
			[Newtonsoft.Json.JsonProperty (PropertyName="coin")] public long Coin;
			[Newtonsoft.Json.JsonProperty (PropertyName="map")]  public int[] Map;
		}

		/// <summary>
		/// Used by the Slot15, Slot17 and Slot18 replies. Unlike in PickMode, Map here is a
		/// two-dimensional grid.
		/// </summary>
		public class Trigger {
			[Newtonsoft.Json.JsonProperty (PropertyName="level")] public int Level;
			[Newtonsoft.Json.JsonProperty (PropertyName="exp")]   public int Exp;
			[Newtonsoft.Json.JsonProperty (PropertyName="map")]   public int[,] Map;
		}
	}
}
