using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs what must happen on coming to the lobby one after another: on the first lobby entry after
/// login the welcome, Facebook event, daily bonus wheel and news popups (each only when its data
/// is there), then the queued follow-ups such as the one a level-up leaves. Each popup is waited
/// for until it is closed.
/// </summary>
public class EnterLobbyEventManager : Singleton<EnterLobbyEventManager>
{
    private readonly Queue<Func<IEnumerator>> events = new Queue<Func<IEnumerator>>();
    private bool isRunning;

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Queues afterWork to run after everything queued before it; with no argument, queues the
    /// login popups the first time after login.
    /// </summary>
    public void SetEventQueue(Action afterWork = null)
    {
        if (afterWork == null)
        {
            if (!UserInfoManager.instance.IsLoginLobbyEventPopup)
            {
                UserInfoManager.instance.IsLoginLobbyEventPopup = true;
                QueueLoginPopups();
            }
        }
        else
        {
            events.Enqueue(() => Run(afterWork));
        }

        if (!isRunning)
            StartCoroutine(RunEvents());
    }

    private void QueueLoginPopups()
    {
        var user = UserInfoManager.instance;
        if (user.WelcomeFreeCoin > 0)
            events.Enqueue(ShowPopup<UIPopup_Welcome>);
        if (user.FBEventResult != null)
            events.Enqueue(ShowPopup<UIPopup_FacebookEvent>);
        if (user.WheelBonus != null)
            events.Enqueue(ShowPopup<UIPopup_DailyBonusWheel>);
        if (!user.EventPopupList.IsNullOrEmpty())
            events.Enqueue(ShowPopup<UIPopup_News>);
    }

    private IEnumerator RunEvents()
    {
        isRunning = true;
        while (events.Count > 0)
            yield return StartCoroutine(events.Dequeue()());
        isRunning = false;
    }

    private static IEnumerator Run(Action action)
    {
        action();
        yield break;
    }

    private static IEnumerator ShowPopup<T>() where T : UIPopup
    {
        // A slot entered meanwhile clears the popups; the rest wait for the lobby again.
        yield return new WaitUntil(() => GameManager.LobbyMode);
        UIManager.instance.OpenPopup<T>();
        yield return new WaitWhile(() => UIManager.instance.GetPopupInst<T>() != null);
    }
}
