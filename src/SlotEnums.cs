/// <summary>
/// Value of a cell in a payline bitmap that marks a winning symbol.
/// </summary>
public enum BitValue
{
    HitSymbol = 1
}

/// <summary>
/// Strip sets of BaseSlotMachine.ChangeReelStrips for a bonus mode: 1 takes bonus_reel, 2
/// bonus_reel2.
/// </summary>
public enum ReelType
{
    Bonus = 1,
    Bonus_r = 2
}

/// <summary>
/// The spin request's mode: a paid spin, or one of a bankrupt offer.
/// </summary>
public enum EStateNormal
{
    NORMAL = 0,
    BANKRUPT = 1
}
