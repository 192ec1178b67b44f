/*
 * Adds unattributed fields, matched by member name, including an array of per-line jackpot win
 * records.
 */
namespace Slot20 {
	public class SpinResponse : SlotCommon.SpinResponse {
		public int[] StackReel;
		public int[] ActionReel;
		public JackpotInfo[] JackpotWinList;
		public int[,] JackpotMark;

		public struct JackpotInfo {
			public int lineId;
			public int type;
			public long win;
		}
	}
}
