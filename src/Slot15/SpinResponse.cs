/*
 * Extends the shared reply with two PickMode records, a Trigger record and a BonusMode record,
 * each a nested JSON object. Any of them stays null when its key is absent.
 */
namespace Slot15 {
	public class SpinResponse : SlotCommon.SpinResponse {

		[Newtonsoft.Json.JsonProperty (PropertyName="extra_pick_mode")] public SlotCommon.SpinResponse.PickMode extraPickMode;
		[Newtonsoft.Json.JsonProperty (PropertyName="pick_mode")] public SlotCommon.SpinResponse.PickMode pickMode;
		[Newtonsoft.Json.JsonProperty (PropertyName="trigger")] public SlotCommon.SpinResponse.Trigger trigger;

		[Newtonsoft.Json.JsonProperty (PropertyName="bonus_mode")] public BonusMode bonusMode;

		/// <summary>
		/// Both arrays are read from JSON arrays of booleans, and nothing here checks their lengths
		/// against each other.
		/// </summary>
		public class BonusMode {
			[Newtonsoft.Json.JsonProperty (PropertyName="stack_reel")]  public bool[] stackReel;
			[Newtonsoft.Json.JsonProperty (PropertyName="wild_action")] public bool[] wildAction;
		}
	}
}
