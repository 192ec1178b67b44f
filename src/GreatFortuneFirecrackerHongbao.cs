/*
 * Forwards a mouse click on this object's collider to the free spin manager, passing its
 * serialized HongbaoID.
 */
using UnityEngine;

public class GreatFortuneFirecrackerHongbao : MonoBehaviour
{

    [SerializeField]
    int HongbaoID;

    private void OnMouseDown()
    {
        GreatFortuneFirecrackerFreeSpinManager.a.HongbaoSelected(HongbaoID);
    }
}
