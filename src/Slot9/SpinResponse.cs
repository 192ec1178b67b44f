/*
 * Reuses the shared spin reply shape unchanged and adds no fields.
 */
namespace Slot9 {
	public class SpinResponse : SlotCommon.SpinResponse {
	}
}
