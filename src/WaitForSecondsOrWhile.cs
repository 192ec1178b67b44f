using System;
using UnityEngine;

/// <summary>
/// Waits the given seconds, ending early as soon as the condition turns false.
/// </summary>
public class WaitForSecondsOrWhile : CustomYieldInstruction
{
    private readonly float endTime;
    private readonly Func<bool> condition;

    public WaitForSecondsOrWhile(float seconds, Func<bool> condition)
    {
        endTime = Time.time + seconds;
        this.condition = condition;
    }

    public override bool keepWaiting
    {
        get { return Time.time < endTime && condition(); }
    }
}
