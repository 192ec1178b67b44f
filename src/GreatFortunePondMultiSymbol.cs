/*
 * A symbol type with no members of its own, so it behaves exactly as BaseSymbol.
 */
using UnityEngine;

public class GreatFortunePondMultiSymbol : BaseSymbol
{
}
