/*
 * Shows the total bet on a TextMeshPro label and locks or unlocks the bet up and down buttons
 * along with the Enabled flag.
 */
using UnityEngine;

public class FortuneDragonJackpotSlotBet : SlotBet
{
	private Color m_IdleColor;

	public TMPro.TextMeshPro TextBetPro;

	public SweetieGangxiButtons m_BtnBetUp;

	public SweetieGangxiButtons m_BtnBetDown;

	private void Start()
	{
		m_IdleColor = TextBetPro.color;
	}

	// overrides SlotBet
	public override void Validate()
	{
		// Total bet is the per-line bet times LineNum; for example, 100 over 25 lines shows 2500.
		// Bankrupt mode shows the offer's bet instead.
		long num = BetTable[BetIndex] * (long)LineNum;
		if (BaseSlotManager.a.IsBankruptMode)
		{
			num = UserInfoManager.instance.currentBankruptOffer.Bet;
		}
		TextBetPro.text = BetToString(num);
		// The label turns red when the UI's coin check fails and white otherwise.
		if (!BaseSlotUI.a.CheckCoin())
		{
			TextBetPro.color = Color.red;
		}
		else
		{
			TextBetPro.color = Color.white;
		}
	}

	// overrides SlotBet
	public override void Enable()
	{
		Enabled = true;
		m_BtnBetUp.Interactable = true;
		m_BtnBetDown.Interactable = true;
	}

	// overrides SlotBet
	public override void Disable()
	{
		Enabled = false;
		m_BtnBetUp.Interactable = false;
		m_BtnBetDown.Interactable = false;
	}
}
