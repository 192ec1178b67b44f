/*
 * Spin button that toggles interactivity through the SweetieGangxiButtons component on currButton.
 * It also runs a short bankrupt mode: entering sets the mode and StartBankrupt, and 1.2 seconds
 * later EndBankruptCount clears the flag.
 */
using UnityEngine;
using TMPro;

public class GangxiSpinButton : SpinButton
{
    [SerializeField]
    private SweetieGangxiButtons[] m_Button;

    [SerializeField]
    protected TextMeshPro bankRuptSpinsTextPro;

    public override void Enable()
    {
        Interactable(true);
    }

    public override void Disable()
    {
        Interactable(false);
    }

    private void Interactable(bool interact)
    {
        // Only the component on currButton is touched, not every entry of m_Button.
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
        // Invoke finds the method by its name string, so renaming EndBankruptCount stops this
        // timer without any error.
        Invoke("EndBankruptCount", 1.2f);
    }

    // ※ 1.2초 후 다시 일반모드로 전환 (잭팟 메뉴에서 있는 어뷰징 방지용)
    public override void EndBankruptCount()
    {
        StartBankrupt = false;
    }

    /// <summary>
    /// Overridden with an empty body, so in-slot free spin info is not shown by this button.
    /// </summary>
    public override void UpdateInSlotInfo(int FreeSpins)
    {

    }
}
