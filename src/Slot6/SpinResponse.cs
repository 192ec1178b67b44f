/*
 * Extends the shared reply with scatter and wild multipliers and a bonus-wheel record.
 */
namespace Slot6 {
	public class SpinResponse : SlotCommon.SpinResponse {
		/// <summary>
		/// Field initializers run before Newtonsoft fills the object. A missing key therefore keeps
		/// its multiplier at 1, and bonus_wheel stays a non-null object.
		/// </summary>
		[Newtonsoft.Json.JsonProperty (PropertyName="scatter_multiplier")] public int scatter_multiplier = 1;
		[Newtonsoft.Json.JsonProperty (PropertyName="bonus_wheel")]       public BonusWheel bonus_wheel = new BonusWheel();
		[Newtonsoft.Json.JsonProperty (PropertyName="wild_multiplier")]   public int wild_multiplier = 1;

		public class BonusWheel {
			[Newtonsoft.Json.JsonProperty (PropertyName="count")]      public int count;
			[Newtonsoft.Json.JsonProperty (PropertyName="multiplier")] public int multiplier = 1;
		}
	}
}
