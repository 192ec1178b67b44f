/*
 * Creates the network, chat and Facebook manager objects in Awake, and Download opens a
 * UIPopup_Special popup.
 */
using UnityEngine;

public class TmpTest : MonoBehaviour
{
    const int TestIndex = 5;
    SlotThumbnail th;

    public void Awake()
    {
        NetworkManager.CreateObject();
        META.Chat.ChatManager.CreateObject();
        FacebookManager.CreateObject();
    }
    
    public void Download()
    {
        UIManager.instance.OpenPopup<UIPopup_Special>();
    }

    public void LoadScene()
    {
    }
}
