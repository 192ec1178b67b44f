/*
 * Uses the behaviour of BaseJackpotManager unchanged and adds nothing of its own.
 */
using UnityEngine;

public class BeautifulGoddessJackpotManager : BaseJackpotManager {
}
