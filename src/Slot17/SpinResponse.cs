/*
 * Extends the shared reply with a bonus level and a bonus win, plus the shared PickMode and
 * Trigger records.
 */
namespace Slot17 {
	public class SpinResponse : SlotCommon.SpinResponse {
		/// <summary>
		/// bonusLevel is read from the key spelled exactly as in this attribute.
		/// </summary>
		[Newtonsoft.Json.JsonProperty (PropertyName="bonus_levle")] public int bonusLevel;
		[Newtonsoft.Json.JsonProperty (PropertyName="bonus_win")] public long bonusWin;
		[Newtonsoft.Json.JsonProperty (PropertyName="pick_mode")] public SlotCommon.SpinResponse.PickMode pickMode;
		[Newtonsoft.Json.JsonProperty (PropertyName="trigger")] public SlotCommon.SpinResponse.Trigger trigger;
	}
}
