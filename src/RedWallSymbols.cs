/*
 * Gives the game its own symbol type, which the slot machine casts reel symbols to. It adds
 * nothing to BaseSymbol.
 */
using UnityEngine;

public class RedWallSymbols : BaseSymbol
{
}
