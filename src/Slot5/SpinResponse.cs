/*
 * Adds scalar and array fields for extra and bonus features, each read from the JSON key of the
 * same name.
 */
namespace Slot5 {
	public class SpinResponse : SlotCommon.SpinResponse {
		[Newtonsoft.Json.JsonProperty (PropertyName="wild_exp")] public int[] wild_exp;
		[Newtonsoft.Json.JsonProperty (PropertyName="extra")] public int extra;
		[Newtonsoft.Json.JsonProperty (PropertyName="extra_reel")] public int[] extra_reel;
		[Newtonsoft.Json.JsonProperty (PropertyName="bonus_reel")] public int bonus_reel;
		/// <summary>
		/// bonus_exp is an array, while bonus_reel and bonus_symbol are single ints.
		/// </summary>
		[Newtonsoft.Json.JsonProperty (PropertyName="bonus_exp")] public int[] bonus_exp;
		[Newtonsoft.Json.JsonProperty (PropertyName="bonus_symbol")] public int bonus_symbol;
	}
}
