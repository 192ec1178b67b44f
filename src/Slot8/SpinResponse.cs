/*
 * Reuses the shared spin reply shape unchanged and adds no fields.
 */
namespace Slot8 {
	public class SpinResponse : SlotCommon.SpinResponse {
	}
}
