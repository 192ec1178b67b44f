/// <summary>
/// The menu opened from the settings button inside a slot.
/// </summary>
public class UIPopup_SlotMenu : UIPopup_SideMenu
{
}
