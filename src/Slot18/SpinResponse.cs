/*
 * Adds the shared PickMode and Trigger records, read from the pick_mode and trigger keys.
 */
namespace Slot18 {
	public class SpinResponse : SlotCommon.SpinResponse {
		[Newtonsoft.Json.JsonProperty (PropertyName="pick_mode")] public SlotCommon.SpinResponse.PickMode pickMode;
		[Newtonsoft.Json.JsonProperty (PropertyName="trigger")] public SlotCommon.SpinResponse.Trigger trigger;
	}
}
