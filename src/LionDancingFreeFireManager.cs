using UnityEngine;

/// <summary>
/// The firecrackers over the reels in free spins: they come down as a free spin starts, burn once
/// its answer is in, open a wild or a blank per reel as fireCracker says, and close at its end.
/// </summary>
public class LionDancingFreeFireManager : Singleton<LionDancingFreeFireManager>
{
    /// <summary>
    /// This spin's crackers, one per reel: 1 opens a wild.
    /// </summary>
    public int[] fireCracker;

    /// <summary>
    /// Hands this spin's crackers to the crackers on screen.
    /// </summary>
    public void SetPrizeList()
    {
        for (int i = 0; i < LDFireworkCrackerManager.instance.fireCracker.Length; i++)
        {
            LDFireworkCrackerManager.instance.fireCracker[i] = (fireCracker != null && i < fireCracker.Length) ? fireCracker[i] : 0;
        }
    }

    public void ReadyFire()
    {
        LDFireworkCrackerManager.instance.StartFireworkDown();
    }

    public void StartFire()
    {
        LDFireworkCrackerManager.instance.StartFireworkBurn();
    }

    /// <summary>
    /// Closes each cracker, wild or blank, after the spin's wins.
    /// </summary>
    public void DropWild()
    {
        LDFireworkCrackerManager.instance.CloseAll();
    }
}
