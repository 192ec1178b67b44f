/*
 * Spin button for this slot. Enable and Disable toggle the Interactable flag on the current
 * button's SweetieGangxiButtons component. The bankrupt label shows a spin count, and
 * UpdateInSlotInfo is left empty, so free-spin counts sent to it show nothing here.
 */
using TMPro;
using UnityEngine;

public class FortuneDragonJackpotSpinButton : SpinButton
{
	[SerializeField]
	private SweetieGangxiButtons[] m_Button;

	[SerializeField]
	protected TextMeshPro bankRuptSpinsTextPro;

	public override void Enable()
	{
		Interactable(interact: true);
	}

	public override void Disable()
	{
		Interactable(interact: false);
	}

	private void Interactable(bool interact)
	{
		currButton.GetComponent<SweetieGangxiButtons>().Interactable = interact;
	}

	public override void UpdateBankruptInfo(int FreeSpins)
	{
		bankRuptSpinsTextPro.text = FreeSpins.ToString();
	}

	public override void EnterBankrupt()
	{
		SpinButton.instance.SetMode(SpinButtonMode.BANKRUPT);
		StartBankrupt = true;
		// StartBankrupt stays true for 1.2 s, then EndBankruptCount, called by name through
		// Invoke, clears it.
		Invoke("EndBankruptCount", 1.2f);
	}

	public override void EndBankruptCount()
	{
		StartBankrupt = false;
	}

	public override void UpdateInSlotInfo(int FreeSpins)
	{
	}
}
