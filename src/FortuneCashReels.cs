/*
 * Declares a reel type for this game that adds nothing to BaseReel.
 */
using UnityEngine;

#pragma warning disable 414
public class FortuneCashReels : BaseReel {

	
}
