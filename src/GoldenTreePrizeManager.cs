/*
 * Adds nothing; all prize handling comes from BasePrizeManager.
 */
using UnityEngine;

public class GoldenTreePrizeManager : BasePrizeManager
{

}
