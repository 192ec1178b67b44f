/*
 * Gates the high-limit lobby entry on the player's level. Init shows either the locked or the
 * unlocked marker and the matching sprite. A click does nothing while the level is below the
 * required level; otherwise it logs the entry, sets the IsHighLimit flag and switches the lobby
 * into high-limit mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using PRIVORA.Data;

public class Highlimitroom : Hidable
{
    
    public Transform roomLock;
    public Transform roomUnLock;

    public Sprite LockImage;
    public Sprite UnlockImage;

    protected override void Awake()
    {
        base.Awake();       
    }
    void room_Lock()
    {
        // A level equal to HighLimit_RequiredLevel counts as unlocked. For example, level 10
        // against a requirement of 10 shows roomUnLock and UnlockImage.
        roomLock.SetActive(UserInfoManager.instance.userProfile.Level < UserInfoManager.instance.HighLimit_RequiredLevel);
        roomUnLock.SetActive(UserInfoManager.instance.userProfile.Level >= UserInfoManager.instance.HighLimit_RequiredLevel);

        GetComponent<Image>().sprite = UserInfoManager.instance.userProfile.Level < UserInfoManager.instance.HighLimit_RequiredLevel ? LockImage : UnlockImage;
    }

    public void Init()
    {
        room_Lock();
    }

    public void OnHighlimitroomClick()
    {
        // This uses the same comparison as room_Lock, so a button shown as locked ignores clicks.
        if (UserInfoManager.instance.userProfile.Level < UserInfoManager.instance.HighLimit_RequiredLevel)
            return;

        NetworkManager.Log(NetworkManager.CURRENT_CATEGORY, ActionLog.ACTION.LOBBY_ENTER_HIGHLIMIT, string.Empty);
        UserInfoManager.instance.IsHighLimit = true;
        LobbyLogic.instance.SetHighLimitMode(true, true);
    }
}
