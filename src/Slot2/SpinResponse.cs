/*
 * Adds a second payline-win list, read from the overlay_paylines key.
 */
namespace Slot2 {
	public class SpinResponse : SlotCommon.SpinResponse {
		[Newtonsoft.Json.JsonProperty (PropertyName="overlay_paylines")] public SlotCommon.SpinResponse.PaylineWin[] overlay_paylines;
	}
}
