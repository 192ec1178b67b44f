using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Persistent owner of the UI canvas and the popup stack. Popups are made from the prefab
/// "UI/Prefab/Popup/" + name under the canvas, initialised with the OpenPopup arguments and
/// stacked, the last opened on top; Close takes one off the stack and destroys it.
/// </summary>
public class UIManager : Singleton<UIManager>
{
    private const string POPUP_PATH = "UI/Prefab/Popup/";
    private const string CLOSE_SOUND = "Meta_se_button_5";

    private readonly List<UIPopup> _popups = new List<UIPopup>();
    // The frame the stack last changed; the popup that comes on top by it answers the back key
    // from the next frame, so one press never closes two popups.
    private int _stackChangedFrame = -1;

    /// <summary>
    /// Whether the next close plays the close sound. Cleared by callers that close with their own
    /// sound; every close sets it again.
    /// </summary>
    public bool IsSound = true;

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The UIManager sits on the UI canvas, so popups, the loading overlay and the connection
    /// notice are made under it.
    /// </summary>
    public Transform GetCanvas()
    {
        return transform;
    }

    public T OpenPopup<T>(params object[] args_) where T : UIPopup
    {
        return (T)OpenPopup(typeof(T), typeof(T).Name, args_);
    }

    /// <summary>
    /// Opens a popup by prefab name; the name is also the popup's class name.
    /// </summary>
    public UIPopup OpenPopup(string name_, params object[] args_)
    {
        return OpenPopup(Type.GetType(name_) ?? typeof(UIPopup), name_, args_);
    }

    private UIPopup OpenPopup(Type type_, string name_, object[] args_)
    {
        GameObject go = Instantiate(Resources.Load<GameObject>(POPUP_PATH + name_), GetCanvas(), false);
        go.name = name_;
        go.transform.SetAsLastSibling();
        UIPopup popup = (UIPopup)go.GetComponent(type_);
        _popups.Add(popup);
        _stackChangedFrame = Time.frameCount;
        popup.Init(args_ ?? new object[0]);
        return popup;
    }

    public UIPopup_OneBtn OpenPopup_OneBtn(string message_, string title_ = null, string okText_ = null, Action okAction_ = null)
    {
        return OpenPopup<UIPopup_OneBtn>(message_, title_, okText_, okAction_);
    }

    public UIPopup_TwoBtn OpenPopup_TwoBtn(string message_, string title_, string okText_, string noText_, Action okAction_, Action noAction_)
    {
        return OpenPopup<UIPopup_TwoBtn>(message_, title_, okText_, okAction_, noText_, noAction_);
    }

    /// <summary>
    /// The open popup of type T nearest the top, or null.
    /// </summary>
    public T GetPopupInst<T>() where T : UIPopup
    {
        Prune();
        for (int i = _popups.Count - 1; i >= 0; --i)
        {
            if (_popups[i] is T popup)
            {
                return popup;
            }
        }
        return null;
    }

    /// <summary>
    /// Whether any popup is open.
    /// </summary>
    public bool IsActivePopup()
    {
        Prune();
        return _popups.Count > 0;
    }

    /// <summary>
    /// Whether the top popup is a T: a popup under another one is not active.
    /// </summary>
    public bool IsActivePopup<T>() where T : UIPopup
    {
        return GetTop() is T;
    }

    public bool IsBackKeyTarget(UIPopup popup_)
    {
        return GetTop() == popup_ && _stackChangedFrame != Time.frameCount;
    }

    /// <summary>
    /// Closes the top popup.
    /// </summary>
    public void ClosePopup()
    {
        UIPopup top = GetTop();
        if (top != null)
        {
            ClosePopup(top);
        }
    }

    public void ClosePopup(UIPopup popup_)
    {
        // A popup closes once; later calls for it find it gone from the stack.
        if (!_popups.Remove(popup_))
        {
            return;
        }
        _stackChangedFrame = Time.frameCount;

        if (IsSound)
        {
            Sound.Play(CLOSE_SOUND);
        }
        IsSound = true;

        popup_.Destroy();
    }

    /// <summary>
    /// Closes every popup, top first, with at most one close sound.
    /// </summary>
    public void ClearPopupAll()
    {
        Prune();
        bool isSound = IsSound && _popups.Count > 0;
        while (_popups.Count > 0)
        {
            IsSound = false;
            ClosePopup(_popups[_popups.Count - 1]);
        }
        if (isSound)
        {
            Sound.Play(CLOSE_SOUND);
        }
        IsSound = true;
    }

    /// <summary>
    /// Instantiates the prefab at path_ under parent_ and returns its T.
    /// </summary>
    public T CreateObject<T>(string path_, Transform parent_) where T : Component
    {
        return Instantiate(Resources.Load<GameObject>(path_), parent_, false).GetComponent<T>();
    }

    public T CreateObject<T>(T prefab_, Transform parent_) where T : UnityEngine.Object
    {
        return Instantiate(prefab_, parent_, false);
    }

    private UIPopup GetTop()
    {
        Prune();
        return _popups.Count > 0 ? _popups[_popups.Count - 1] : null;
    }

    // Drops popups destroyed without Close (a destroyed object compares equal to null).
    private void Prune()
    {
        _popups.RemoveAll(popup => popup == null);
    }

    public static string GetSpecialPopupName(int saleType_)
    {
        return "UIPopup_Special";
    }

    public static void Error(string message_)
    {
        Debug.LogError(message_);
    }

    /// <summary>
    /// The account is online on another device: OK signs in again, taking the session over, and
    /// NO ends the login as failed.
    /// </summary>
    public static void DuplicateLoginDialog(Action<bool, JToken> action_)
    {
        UIManager.instance.OpenPopup_TwoBtn("This account is signed in on another device. Sign in here instead?", null, null, null,
            () => NetworkManager.InitializeLogin(true, true, action_),
            () => action_(false, null));
    }

    /// <summary>
    /// The server dropped this session for a sign-in elsewhere; OK restarts the game.
    /// </summary>
    public static void DisconnectByDuplicate()
    {
        UIManager.instance.OpenPopup_OneBtn("You have been disconnected because this account signed in on another device.", null, null, GameManager.ResetGame);
    }

    public static void JoinRoomFailedDialog(Action action_)
    {
        UIManager.instance.OpenPopup_OneBtn("Failed to join the room. Please try again.", null, null, action_);
    }

    public static void NovacancyDialog(Action action_)
    {
        UIManager.instance.OpenPopup_OneBtn("This room is full.", null, null, action_);
    }
}
