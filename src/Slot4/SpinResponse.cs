/*
 * Adds a two-dimensional trigger grid, a fire-cracker array, a charge level and the shared
 * PickMode record. pickMode stays null when pick_mode is absent.
 */
namespace Slot4 {
	public class SpinResponse : SlotCommon.SpinResponse {
		[Newtonsoft.Json.JsonProperty (PropertyName="trigger_bitmap")] public int[,] triggerBitmap;
		[Newtonsoft.Json.JsonProperty (PropertyName="fire_cracker")] public int[] fireCracker;
		[Newtonsoft.Json.JsonProperty (PropertyName="charge_level")] public int chargeLevel;
		[Newtonsoft.Json.JsonProperty (PropertyName="pick_mode")] public SlotCommon.SpinResponse.PickMode pickMode;
	}
}
