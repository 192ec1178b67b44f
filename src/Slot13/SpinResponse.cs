/*
 * Adds two flags, and ExtraShow is read from the next_extra_show key.
 */
namespace Slot13 {
	public class SpinResponse : SlotCommon.SpinResponse {
		[Newtonsoft.Json.JsonProperty (PropertyName="next_extra_show")] public bool ExtraShow;
		[Newtonsoft.Json.JsonProperty (PropertyName="extra_enter")] public bool ExtraEnter;
	}
}
