/*
 * Loads a network-error popup prefab onto the UI canvas and logs its show and hide. The rejoin
 * button can be locked or unlocked, and pressing it destroys the popup and resets the game.
 */
using UnityEngine;
using UnityEngine.UI;
using PRIVORA;

public class UIPopup_ConnectFailed : MonoBehaviour
{
    public Button btnRejoin;

    public static UIPopup_ConnectFailed Create()
    {
        NetworkManager.Log(NetworkManager.CURRENT_CATEGORY, PRIVORA.Data.ActionLog.ACTION.NETWORK_ERROR_UI_SHOW, string.Empty);
        return AssetBundleManager.instance.LoadPrefabs("UI/Prefab/Popup/UIPopup_ConnectFailed", UIManager.instance.GetCanvas(), false).GetComponent<UIPopup_ConnectFailed>();
    }

    public void SetRejoin(bool b)
    {
        btnRejoin.interactable = b;
    }

    public void OnRejoin()
    {
        // Closing first logs the hide before the game reset.
        Close();
        GameManager.ResetGame();
    }

    public void Close()
    {
        NetworkManager.Log(NetworkManager.CURRENT_CATEGORY, PRIVORA.Data.ActionLog.ACTION.NETWORK_ERROR_UI_HIDE, string.Empty);

        Destroy(gameObject);
    }
}
