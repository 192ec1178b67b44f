/*
 * Symbol type for this slot, with no members of its own beyond BaseSymbol.
 */
using UnityEngine;

public class FortuneDragonJackpotSymbol : BaseSymbol
{
}
