/*
 * Clicking this object's collider sets ClickStarter, which releases the roulette's start-popup
 * wait.
 */
using UnityEngine;

public class FortuneFullmoonBridgeRouletteStarter : MonoBehaviour
{
    private void OnMouseDown()
    {
        FortuneFullmoonBridgeRouletteManager.instance.ClickStarter = true;
    }
}
