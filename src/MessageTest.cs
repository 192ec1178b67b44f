/*
 * Turns the assigned Effect object on with OnStart and off with OnStop, and does nothing while
 * Effect is unassigned.
 */
using UnityEngine;

public class MessageTest : MonoBehaviour
{
    [SerializeField]
    public GameObject Effect;
    public void OnStart()
    {
        if (Effect == null)
        {
            return;
        }

        Effect.SetActive(true);
    }

    public void OnStop()
    {
        if (Effect == null)
        {
            return;
        }

        Effect.SetActive(false);
    }
}
