/*
 * Clicking this object's collider releases the waiting free-spin enter popup.
 */
using UnityEngine;

public class GoldenFrogPopupManager : Singleton<GoldenFrogPopupManager>
{
	private void OnMouseDown()
	{
		Singleton<GoldenFrogFreeSpinManager>.instance.isFreeEnterPopupEnd = true;
	}

}
