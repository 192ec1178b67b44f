/// <summary>
/// Where a UICommon_Profile is shown, which decides what tapping or long-pressing it does.
/// </summary>
public enum CommonProfileVisitType
{
    None,
    MyProfile,
    PopupProfile,
    PopupProfileEdit,
    PopupInviteFriend,
    LobbyAllPlayer,
    LobbyFriends,
    InSlotPlayer,
}
