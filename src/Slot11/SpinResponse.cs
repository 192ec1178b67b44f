/*
 * Extends the shared spin reply with a long win amount and a flag, read from goddess_win and
 * goddess_bigwin.
 */
namespace Slot11 {
	public class SpinResponse : SlotCommon.SpinResponse {
		[Newtonsoft.Json.JsonProperty (PropertyName="goddess_win")] public long GoddessWin;
		[Newtonsoft.Json.JsonProperty (PropertyName="goddess_bigwin")] public bool GoddessBigwin;
	}
}
