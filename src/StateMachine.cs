using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs one coroutine per state: each state is registered with the routine entered on a change, and
/// changing state stops the routine of the state left before the new one starts.
/// </summary>
public class StateMachine<T> : MonoBehaviour
{
    private readonly Dictionary<T, Func<IEnumerator>> states = new Dictionary<T, Func<IEnumerator>>();
    private T currentState;
    private bool hasState;
    private Coroutine currentRoutine;
    private int changeCount;

    public void AddState(T state, Func<IEnumerator> enter)
    {
        states[state] = enter;
    }

    /// <summary>
    /// A change to the state already running is ignored unless restart is true. The routine of the
    /// state left is stopped, even when the change is asked from inside it.
    /// </summary>
    public void ChangeState(T state, bool restart = false)
    {
        if (hasState && !restart && EqualityComparer<T>.Default.Equals(currentState, state))
        {
            return;
        }

        if (currentRoutine != null)
        {
            StopCoroutine(currentRoutine);
            currentRoutine = null;
        }

        currentState = state;
        hasState = true;
        int change = ++changeCount;

        Func<IEnumerator> enter;
        if (states.TryGetValue(state, out enter) && enter != null)
        {
            Coroutine routine = StartCoroutine(enter());
            // A routine that changed state before its first yield already set the newer one.
            if (change == changeCount)
            {
                currentRoutine = routine;
            }
        }
    }

    public T GetState()
    {
        return currentState;
    }
}
