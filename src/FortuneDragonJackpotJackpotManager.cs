/*
 * Adds nothing to BaseJackpotManager; all jackpot behavior comes from the base class.
 */
using UnityEngine;

public class FortuneDragonJackpotJackpotManager : BaseJackpotManager
{

}
