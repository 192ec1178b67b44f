/*
 * These fields carry no JsonProperty attribute, so Newtonsoft matches each one by its C# member
 * name. The int[,] and long[,] grids are read from nested JSON arrays.
 */
namespace Slot16 {
	public class SpinResponse : SlotCommon.SpinResponse {
		public int[,] Normal_IsRespinSymbol;
		public int[,] Normal_JackpotType;
		public int[,] Normal_ratio;
		public int[] RespinSpeedReel;
		public int RemainingRespinCount;
		public long RespinWin;
		public int[,] Respin_IsRespinSymbol;
		public int[,] Respin_IsLink;
		public int[,] Respin_IsNewLink;
		public int[,] Respin_JackpotType;
		public long[,] Respin_JackpotWin;
		public int[,] Respin_ratio;
		public bool Respin_Fill;
		public int[,] Respin_FillRatio;
		public int[] Bonus_ExtensionWild;
	}
}
