/*
 * Clicking this object's collider sets ClickedFreespin, which releases the free-spin popup's wait.
 */
using UnityEngine;

public class FortuneFullmoonBridgePopupClicker : MonoBehaviour
{
    private void OnMouseDown()
    {
        FortuneFullmoonBridgeFreeSpinManager.instance.ClickedFreespin = true;
    }
}
