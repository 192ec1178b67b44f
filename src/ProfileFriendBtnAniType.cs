/// <summary>
/// The like/friend button animation a profile plays: none, a like, my like to a friend, or a
/// friend's like to me.
/// </summary>
public enum ProfileFriendBtnAniType
{
    None,
    Like,
    My_Like_Friend,
    Friend_Like_My,
}
