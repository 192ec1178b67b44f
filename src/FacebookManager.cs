/*
 * Wraps the SPFacebook component in a persistent singleton and turns its static completion events
 * into one-shot callbacks. Awake registers the instance, adds SPFacebook to the same GameObject
 * and subscribes to its focus, auth, user-data and friends events. Start then calls Init, after
 * the component exists. Each request method stores the caller's callback in a field and starts the
 * SPFacebook call. The matching handler invokes that callback with the outcome and resets the
 * field to a no-op. Only one callback per request kind is held, so a second request before the
 * first completes replaces the earlier callback.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class FacebookManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; CreateObject checks it so that only one manager is spawned.
	/// </summary>
	public static FacebookManager instance = null;

	/// <summary>
	/// Adds this component to a new GameObject, and Awake sets instance during that call, so later
	/// calls do nothing.
	/// </summary>
	public static void CreateObject()
	{
		if (instance == null)
		{
			Debug.LogFormat("FacebookManager::CreateObject");
			GameObject go = new GameObject("FacebookManager");
			go.AddComponent<FacebookManager>();
		}
	}

	/// <summary>
	/// Returns SPFacebook's own friends dictionary; this class does not fill it.
	/// </summary>
	public Dictionary<string, FB_UserInfo> Friends
	{
		get
		{
			return SPFacebook.Instance.friends;
		}
	}

	/// <summary>
	/// No-op defaults let the handlers invoke these without null checks; each handler puts a no-op
	/// back after calling.
	/// </summary>
	System.Action<FB_UserInfo> ActLoadData = (FB_UserInfo a) => { };
	System.Action<bool> ActLoadFriends = (bool a) => { };
	System.Action<bool> ActLogin = (bool a) => { };

	private void Awake()
	{
		instance = this;

		this.gameObject.AddComponent<SPFacebook>();

		Debug.LogFormat("FacebookManager::Awake");

		SPFacebook.OnFocusChangedAction += this.OnFocusChanged;
		SPFacebook.OnAuthCompleteAction += this.OnAuth;
		SPFacebook.OnUserDataRequestCompleteAction += this.OnUserDataLoaded;
		SPFacebook.OnFriendsDataRequestCompleteAction += this.OnFriendsLoaded;

		// Keeps the manager and its SPFacebook component across scene loads, so the objects behind
		// the static event subscriptions stay alive.
		DontDestroyOnLoad(this);
	}

	private void Start()
	{
		Debug.LogFormat("FacebookManager::Start");

		SPFacebook.Instance.Init();
	}

	/// <summary>
	/// If already logged in, reports true at once without calling Login; otherwise it stores the
	/// callback, or a no-op when null, for OnAuth to invoke.
	/// </summary>
	public void LogIn(System.Action<bool> actLogin)
	{
		if(SPFacebook.Instance.IsLoggedIn)
		{
			if (actLogin != null)
			{
				actLogin(true);
			}
			return;
		}

		Debug.LogFormat("FacebookManager::Login");

		this.ActLogin = actLogin ?? ((bool a) => {});
		SPFacebook.Instance.Login();
	}

	public void FBLogOut()
	{
		Debug.LogFormat("FacebookManager::Logout");

		SPFacebook.Instance.Logout();
	}

	public void LoadUserData(System.Action<FB_UserInfo> actLoadData)
	{
		Debug.LogFormat("FacebookManager::LoadUserData");

		this.ActLoadData = actLoadData;
		SPFacebook.Instance.LoadUserData();
	}

	public void LoadFriends(int limit, System.Action<bool> action)
	{
		Debug.LogFormat("FacebookManager::LoadFriends");

		this.ActLoadFriends = action;
		SPFacebook.Instance.LoadFrientdsInfo(limit);
	}

	/// <summary>
	/// Stops game time (timeScale 0) while the app is out of focus and restores it to 1 when focus
	/// returns.
	/// </summary>
	private void OnFocusChanged(bool focus)
	{
		Debug.LogFormat("FacebookManager::OnFocusChanged({0})", focus);
		if (focus == false)
		{
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}
	}

	/// <summary>
	/// Success is judged by SPFacebook.IsLoggedIn after the event; the result object is only
	/// logged.
	/// </summary>
	private void OnAuth(FB_Result result)
	{
		Debug.LogFormat("FacebookManager::OnAuth({0})", result.ToString());
		if (SPFacebook.Instance.IsLoggedIn)
		{
			Debug.LogFormat("FacebookManager::OnAuth success");
			this.ActLogin(true);
		}
		else
		{
			Debug.LogFormat("FacebookManager::OnAuth failed");
			this.ActLogin(false);
		}
		// Clearing the callback means a later auth event does not call the same callback again.
		this.ActLogin = (bool a) => {};
	}

	private void OnUserDataLoaded(FB_Result result)
	{
		Debug.LogFormat("FacebookManager::OnUserDataLoaded");
		if (result.Error == null)
		{
			Debug.LogFormat("FacebookManager::OnUserDataLoaded User data loaded");
			this.ActLoadData(SPFacebook.Instance.userInfo);
		}
		else
		{
			Debug.LogFormat("FacebookManager::OnUserDataLoaded failed");
			// On error the callback receives null instead of the user info.
			this.ActLoadData (null);
		}
		this.ActLoadData = (FB_UserInfo a) => {};
	}

	private void OnFriendImageLoaded(FB_UserInfo fbInfo)
	{
	}

	private void OnFriendsLoaded(FB_Result result)
	{
		Debug.LogFormat("FacebookManager::OnFriendsLoaded");
		if (result.Error == null)
		{
			Debug.LogFormat("FacebookManager::OnFriendsLoaded User data loaded");
			// Each friend starts loading a normal-size profile image, and success is reported
			// right after the loads start, without waiting for the images; OnFriendImageLoaded
			// does nothing with them.
			List<FB_UserInfo> friendsList = SPFacebook.Instance.friendsList;
			foreach (FB_UserInfo current in friendsList)
			{
				current.OnProfileImageLoaded += this.OnFriendImageLoaded;
				current.LoadProfileImage(FB_ProfileImageSize.normal);
			}
			this.ActLoadFriends(true);
		}
		else
		{
			Debug.LogFormat("FacebookManager::OnFriendsLoaded failed");
			this.ActLoadFriends(false);
		}
		this.ActLoadFriends = (bool a) => {};
	}

	public void InviteFriend()
	{
		// Opens the app request dialog with only a message and a title: no recipients, filters or
		// callback, so the outcome is not observed.
		FB.AppRequest (
		"INVITE", // message text
		null,      // recipients
		null,      // filters to restrict the recipients
		null,      // user ids to exclude
		null,      // maximum number of recipients
		null,      // any additional data to send back
		"Double Fortune Casino", // title of the request dialog
		null);     // callback 
	}
}
