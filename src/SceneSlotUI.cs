/*
 * Empty subclass that reuses MultipleSlotUI unchanged.
 */
using UnityEngine;

public class SceneSlotUI : MultipleSlotUI
{
}
