/*
 * Groups private fields for one user's profile, coins, current game, and friend, club and online
 * flags.
 */
using UnityEngine;

public class UserInfo {
    private string Name;
    private string Gender;
    private int Age;
    private CountryCode Country;
    private long Coin;
    private int Likes;
    private string PlayingGameUuid;
    private bool ClubMember;
    private bool AddedMeAsFriend;
    private bool OnLine;
    private bool Friend;
}
