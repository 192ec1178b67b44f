/*
 * Declares a jackpot manager for this game that adds nothing to BaseJackpotManager.
 */
using UnityEngine;

#pragma warning disable 414
public class FortuneCashJackpotManager : BaseJackpotManager {
}
