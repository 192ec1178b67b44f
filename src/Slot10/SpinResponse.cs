/*
 * Extends the shared spin reply with a multi-reel flag, an index and a bitmap array, each read
 * from the JSON key in its attribute.
 */
namespace Slot10 {
	public class SpinResponse : SlotCommon.SpinResponse {
		[Newtonsoft.Json.JsonProperty (PropertyName="multi_reel")] public bool IsMultiReelSpin;
		[Newtonsoft.Json.JsonProperty (PropertyName="multi_reel_index")] public int MultiReelIndex;
		[Newtonsoft.Json.JsonProperty (PropertyName="multi_reel_bitmap")] public int[] MultiReelBitmap;
	}
}
