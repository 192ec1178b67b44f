/*
 * Extends the shared spin reply with two flags and two ratios.
 */
namespace Slot12 {
	public class SpinResponse : SlotCommon.SpinResponse {
		[Newtonsoft.Json.JsonProperty (PropertyName="jackpot_ready")] public bool JackpotReady;
		/// <summary>
		/// Keys are matched by attribute, not field name: extra_respin fills ExtraMultiSpin,
		/// group_right fills MinorRatio and group_left fills MajorRatio.
		/// </summary>
		[Newtonsoft.Json.JsonProperty (PropertyName="extra_squares")] public bool ExtraSquares;
		[Newtonsoft.Json.JsonProperty (PropertyName="extra_respin")] public bool ExtraMultiSpin;
		[Newtonsoft.Json.JsonProperty (PropertyName="group_right")] public int MinorRatio;
		[Newtonsoft.Json.JsonProperty (PropertyName="group_left")] public int MajorRatio;
	}
}
