/*
 * Each Open method only activates its dialog GameObject. It does not close the other dialogs or
 * check any state first, so several dialogs can be active at once. Every dialog field has to be
 * assigned in the Inspector, because the matching method calls SetActive on it directly.
 * Activating a dialog that is already active changes nothing.
 */
using UnityEngine.UI;

using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// This behaviour opens the menu's dialogues and loads the lobby scene.
/// </summary>
public class UIMenu : MonoBehaviour
{
	// External Dialogues
	public GameObject LobbySettingDialog;
	/// <summary>
	/// Each of these dialogs is shown by its matching Open method, which activates its GameObject.
	/// </summary>
	public GameObject GameSettingDialog;
	public GameObject LocalSettingDialog;
	public GameObject QnASettingDialog;
	public GameObject InviteFriendDialog;
	public GameObject DuplicateLoginDialog;
	public GameObject ProfileDialog;
	public GameObject BankruptDialog;
	public GameObject BankruptResultDialog;
	public GameObject SlotRatingDialog;
	public GameObject SpecialDialog;
	public GameObject BuyDialog;
	public GameObject UserLimitDialog;
	public GameObject SurpriseFriendGiftDialog;
	public GameObject WelcomeFriendGiftsDialog;
	// Network Related Dialogues
	public GameObject DisconnectedDialog;
	/// <summary>
	/// The two disconnection dialogs have separate fields and methods, and nothing here chooses
	/// between them.
	/// </summary>
	public GameObject Disconnected2Dialog;
	public GameObject InactivityDialog;
	// External Event Dialogues
	public GameObject UninstallDialog;

	public void OpenLobbySettingDialog()
	{
		LobbySettingDialog.SetActive(true);
	}

	public void OpenGameSettingDialog()
	{
		GameSettingDialog.SetActive(true);
	}

	public void OpenLocalSettingDialog()
	{
		LocalSettingDialog.SetActive(true);
	}

	public void OpenQnASettingDialog()
	{
		QnASettingDialog.SetActive(true);
	}

	public void OpenInviteFriendDialog()
	{
		InviteFriendDialog.SetActive(true);
	}

	public void OpenDuplicateLoginDialog()
	{
		DuplicateLoginDialog.SetActive(true);
	}

	public void OpenProfileDialog()
	{
		ProfileDialog.SetActive(true);
	}

	public void OpenBankruptDialog()
	{
		BankruptDialog.SetActive(true);
	}

	public void OpenBankruptResultDialog()
	{
		BankruptResultDialog.SetActive(true);
	}

	public void OpenSlotRatingDialog()
	{
		SlotRatingDialog.SetActive(true);
	}

	public void OpenSpecialDialog()
	{
		SpecialDialog.SetActive(true);
	}

	public void OpenBuyDialog()
	{
		BuyDialog.SetActive(true);
	}

	public void OpenUserLimitDialog()
	{
		UserLimitDialog.SetActive(true);
	}

	public void OpenSurpriseFriendGiftDialog()
	{
		SurpriseFriendGiftDialog.SetActive(true);
	}

	public void OpenWelcomeFriendGiftsDialog()
	{
		WelcomeFriendGiftsDialog.SetActive(true);
	}

	/// <summary>
	/// Opens only when a caller invokes it; no network state is checked here.
	/// </summary>
	public void OpenDisconnectedDialog()
	{
		DisconnectedDialog.SetActive(true);
	}

	public void OpenDisconnected2Dialog()
	{
		Disconnected2Dialog.SetActive(true);
	}

	public void OpenInactivityDialog()
	{
		InactivityDialog.SetActive(true);
	}

	public void OpenUninstallDialog()
	{
		UninstallDialog.SetActive(true);
	}

	/// <summary>
	/// Loads the scene named "Lobby" asynchronously in single mode, so the current scene is
	/// unloaded when loading finishes; the name must match a scene in the build.
	/// </summary>
	public void OpenLobby()
	{
		SceneManager.LoadSceneAsync("Lobby");
	}
}
