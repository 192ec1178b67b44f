/*
 * Derives from BasePrizeManager and adds a PlayWild method with no body.
 */
using UnityEngine;

public class FortuneLanternFestivalPrizeManager : BasePrizeManager
{
    public void PlayWild()
    {
    }
}
