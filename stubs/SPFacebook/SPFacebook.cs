// Stand-in for the SPFacebook wrapper (SPFacebook, FB_UserInfo, FB_Result, FB_ProfileImageSize): a sign-in
// service at which no one is signed in. Login answers failed and the data requests answer with an error,
// unless a run or test gives it a user of its own making with StandInSignIn. Answers come on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum FB_ProfileImageSize { normal }

public class FB_Result
{
    public FB_Result(string error) { Error = error; }
    /// <summary>Null when the request succeeded.</summary>
    public string Error { get; }
    public override string ToString() { return Error == null ? "FB_Result(ok)" : "FB_Result(" + Error + ")"; }
}

public class FB_UserInfo
{
    public FB_UserInfo(string id) { Id = id; }
    public string Id { get; }
    public event Action<FB_UserInfo> OnProfileImageLoaded;

    /// <summary>No pictures are served: the request ends, with no image, on the next frame.</summary>
    public void LoadProfileImage(FB_ProfileImageSize size) { Runtime.Delay(0f, () => OnProfileImageLoaded?.Invoke(this)); }
}

public class SPFacebook : MonoBehaviour
{
    static SPFacebook instance;
    static FB_UserInfo standInUser;
    static List<FB_UserInfo> standInFriends = new List<FB_UserInfo>();

    public static event Action<bool> OnFocusChangedAction;
    public static event Action<FB_Result> OnAuthCompleteAction;
    public static event Action<FB_Result> OnUserDataRequestCompleteAction;
    public static event Action<FB_Result> OnFriendsDataRequestCompleteAction;

    /// <summary>Stand-in only: the account that a later Login signs in (null: none, the default).</summary>
    public static void StandInSignIn(FB_UserInfo user, params FB_UserInfo[] friends)
    {
        standInUser = user;
        standInFriends = friends.ToList();
    }

    public static SPFacebook Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<SPFacebook>() ?? new GameObject("SPFacebook").AddComponent<SPFacebook>();
            return instance;
        }
    }

    void Awake() { instance = this; }

    public bool IsLoggedIn { get; private set; }
    public FB_UserInfo userInfo { get; private set; }
    public Dictionary<string, FB_UserInfo> friends { get; } = new Dictionary<string, FB_UserInfo>();
    public List<FB_UserInfo> friendsList { get { return friends.Values.ToList(); } }

    public void Init() { }

    public void Login()
    {
        Runtime.Delay(0f, () =>
        {
            IsLoggedIn = standInUser != null;
            OnAuthCompleteAction?.Invoke(IsLoggedIn ? new FB_Result(null) : new FB_Result("Login cancelled"));
        });
    }

    public void Logout()
    {
        IsLoggedIn = false;
        userInfo = null;
        friends.Clear();
    }

    public void LoadUserData()
    {
        Runtime.Delay(0f, () =>
        {
            if (IsLoggedIn) userInfo = standInUser;
            OnUserDataRequestCompleteAction?.Invoke(IsLoggedIn ? new FB_Result(null) : new FB_Result("Not logged in"));
        });
    }

    public void LoadFrientdsInfo(int limit)
    {
        Runtime.Delay(0f, () =>
        {
            if (IsLoggedIn)
            {
                friends.Clear();
                foreach (var friend in standInFriends.Take(limit)) friends[friend.Id] = friend;
            }
            OnFriendsDataRequestCompleteAction?.Invoke(IsLoggedIn ? new FB_Result(null) : new FB_Result("Not logged in"));
        });
    }
}
