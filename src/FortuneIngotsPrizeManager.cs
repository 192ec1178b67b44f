using UnityEngine;

/// <summary>
/// Uses BasePrizeManager behaviour unchanged.
/// </summary>
public class FortuneIngotsPrizeManager : BasePrizeManager
{
  
}
