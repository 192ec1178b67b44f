/*
 * A click sets EnterClicked on the slot manager, which releases the bonus popup's wait in
 * GoldenTreeFreespinManager.
 */
using UnityEngine;

public class GoldenTreeBounusStartButton : MonoBehaviour
{
	void OnMouseDown()
	{
		((GoldenTreeSlotManager)BaseSlotManager.a).EnterClicked = true;
	}
}
