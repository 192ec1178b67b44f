using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A timed change of one GameObject (position, scale, colour, a counting text ...), run frame by
/// frame by the TweenRunner that AddTween puts on the object. Tweens given together run side by
/// side; Next ones start when this one ends, on the same object, right after its EndEvent.
/// </summary>
public abstract class Tween
{
    /// <summary>
    /// The object whose tween is being applied or ended, for EndEvent callbacks.
    /// </summary>
    public static GameObject currentGameObject;

    protected readonly float duration;
    protected readonly Func<float, float> ease;
    protected GameObject target;

    private float elapsed;
    private bool backward;
    private int yoyoCount;
    private Action endEvent;
    private readonly List<Tween> nexts = new List<Tween>();

    protected Tween(float duration, Func<float, float> ease)
    {
        this.duration = duration;
        this.ease = ease;
    }

    public Tween EndEvent(Action action)
    {
        endEvent += action;
        return this;
    }

    public Tween Next(params Tween[] tweens)
    {
        nexts.AddRange(tweens);
        return this;
    }

    /// <summary>
    /// Goes back and forth count more times after the first run; -1 never stops.
    /// </summary>
    public Tween Yoyo(int count)
    {
        yoyoCount = count;
        return this;
    }

    internal void Start(GameObject go)
    {
        target = go;
        elapsed = 0f;
        Begin();
        Apply(Progress());
    }

    /// <summary>
    /// Advances by deltaTime; true once finished.
    /// </summary>
    internal bool Step(float deltaTime)
    {
        elapsed += deltaTime;
        Apply(Progress());
        if (elapsed < duration)
            return false;

        if (yoyoCount != 0)
        {
            if (yoyoCount > 0)
                yoyoCount--;
            backward = !backward;
            elapsed = 0f;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Jumps to the end of the current run, ignoring any yoyo left.
    /// </summary>
    internal void Finish()
    {
        elapsed = duration;
        yoyoCount = 0;
        Apply(Progress());
    }

    internal List<Tween> End()
    {
        currentGameObject = target;
        endEvent?.Invoke();
        return nexts;
    }

    private float Progress()
    {
        float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
        if (backward)
            t = 1f - t;
        return ease == null ? t : ease(t);
    }

    /// <summary>
    /// Takes the start values from target.
    /// </summary>
    protected abstract void Begin();

    /// <summary>
    /// Sets target at t, 0 at the start and 1 at the end (eased; may leave 0..1).
    /// </summary>
    protected abstract void Apply(float t);

    #region Easing
    public static float easeInSine(float t) { return 1f - Mathf.Cos(t * Mathf.PI / 2f); }
    public static float easeOutSine(float t) { return Mathf.Sin(t * Mathf.PI / 2f); }
    public static float easeInCubic(float t) { return t * t * t; }
    public static float easeOutCubic(float t) { return 1f - Mathf.Pow(1f - t, 3f); }
    public static float easeOutCirc(float t) { return Mathf.Sqrt(1f - Mathf.Pow(t - 1f, 2f)); }
    #endregion
}

/// <summary>
/// Runs the tweens of its GameObject with the frames; added by AddTween.
/// </summary>
public class TweenRunner : MonoBehaviour
{
    [NonSerialized]
    private List<Tween> tweens = new List<Tween>();

    internal void Add(Tween tween)
    {
        tweens.Add(tween);
        Tween.currentGameObject = gameObject;
        tween.Start(gameObject);
    }

    internal void Kill()
    {
        tweens.Clear();
    }

    internal void Flush()
    {
        // Ends every tween at once, and the ones they start, until none is left.
        while (tweens.Count > 0)
        {
            var tween = tweens[0];
            tweens.RemoveAt(0);
            tween.Finish();
            foreach (var next in tween.End())
                Add(next);
        }
    }

    private void Update()
    {
        float deltaTime = Time.deltaTime;
        foreach (var tween in tweens.ToArray())
        {
            if (!tweens.Contains(tween))
                continue;

            Tween.currentGameObject = gameObject;
            if (!tween.Step(deltaTime))
                continue;

            tweens.Remove(tween);
            foreach (var next in tween.End())
                Add(next);
        }
    }
}

public static class TweenExtension
{
    public static void AddTween(this GameObject go, params Tween[] tweens)
    {
        var runner = go.GetComponent<TweenRunner>();
        if (runner == null)
            runner = go.AddComponent<TweenRunner>();

        foreach (var tween in tweens)
            runner.Add(tween);
    }

    /// <summary>
    /// Drops the object's tweens where they are, without their end events.
    /// </summary>
    public static void KillTween(this GameObject go)
    {
        var runner = go.GetComponent<TweenRunner>();
        if (runner != null)
            runner.Kill();
    }

    /// <summary>
    /// Brings the object's tweens to their end values at once and raises their end events.
    /// </summary>
    public static void FlushTween(this GameObject go)
    {
        var runner = go.GetComponent<TweenRunner>();
        if (runner != null)
            runner.Flush();
    }
}
