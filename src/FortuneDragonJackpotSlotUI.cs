/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class FortuneDragonJackpotSlotUI : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
