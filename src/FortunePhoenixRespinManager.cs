/*
 * Shows or hides one assigned reel-mask object.
 */
using UnityEngine;

public class FortunePhoenixRespinManager : Singleton<FortunePhoenixRespinManager>
{
    public GameObject ReelMask;
    public void ShowReelMask(bool show)
    {
        ReelMask.SetActive(show);
    }
}
