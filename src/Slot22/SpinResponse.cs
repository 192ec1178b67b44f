/*
 * Adds unattributed fields, matched by their C# names, for stacked reels, bonus multipliers and
 * full-moon state.
 */
namespace Slot22 {
	public class SpinResponse : SlotCommon.SpinResponse {
		public int[] StackReel;
		public int[] BonusMultiplierList;
		public int BonusMultiplier;
		public bool ShowFullMoon;
		public bool EndFullMoon;
		public int FullMoonQueueRemaingCount;
	}
}
