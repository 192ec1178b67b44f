/*
 * Symbol type for this game that adds nothing to BaseSymbol.
 */
using UnityEngine;

public class FortuneFullmoonBridgeSymbols : BaseSymbol
{
}
