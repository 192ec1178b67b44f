/*
 * Extends the shared reply with fields whose JSON keys equal their C# names.
 */
namespace Slot3 {
	public class SpinResponse : SlotCommon.SpinResponse {
		[Newtonsoft.Json.JsonProperty (PropertyName="extra_type")] public int extra_type;
		[Newtonsoft.Json.JsonProperty (PropertyName="peach_tree")] public int[] peach_tree;
		[Newtonsoft.Json.JsonProperty (PropertyName="peach_drop")] public int[] peach_drop;
		/// <summary>
		/// This grid and wild_exp_map are two-dimensional, read from nested JSON arrays of
		/// equal-length rows.
		/// </summary>
		[Newtonsoft.Json.JsonProperty (PropertyName="peach_hit_map")] public int[,] peach_hit_map;
		[Newtonsoft.Json.JsonProperty (PropertyName="wild_exp_map")] public int[,] wild_exp_map;
		/// <summary>
		/// This is a single int, unlike the base class's ReelStop array.
		/// </summary>
		[Newtonsoft.Json.JsonProperty (PropertyName="reel_stop2")]  public int reel_stop2;
	}
}
