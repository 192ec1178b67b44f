// Stands in for DOTween (DG.Tweening): Tween, Tweener and the DOTween class, with the enums, delegates and
// settings/control extensions the game's scripts call. Active tweens advance once per frame on
// UnityEngine.StandIn.Frame by Time.deltaTime, eased over their duration, and call their callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public delegate void TweenCallback();

    /// <summary>
    /// Only these four eases exist here; DOTween has many more.
    /// </summary>
    public enum Ease { OutQuad, OutCubic, InBack, OutBack }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal Ease easeType = Ease.OutQuad;
        internal int loops = 1;
        internal TweenCallback onComplete;
        internal bool active = true;
        bool startupDone;
        float elapsed;

        internal Tween(object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            DOTween.Add(this);
        }

        // Reads the start values: DOTween does it on the tween's first update, not at creation.
        internal abstract void Startup();
        internal abstract void ApplyProgress(float easedProgress);
        internal abstract void ApplyEnd();

        internal void Update(float deltaTime)
        {
            if (target is UnityEngine.Object unityObject && unityObject == null) { active = false; return; }
            if (!startupDone) { startupDone = true; Startup(); }
            elapsed += deltaTime;
            if (loops >= 0 && elapsed >= duration * Math.Max(loops, 1)) { Complete(); return; }
            float position = duration > 0 ? elapsed % duration : 0f;
            ApplyProgress(Evaluate(easeType, position / duration));
        }

        internal void Complete()
        {
            if (!active) return;
            if (!startupDone) { startupDone = true; Startup(); }
            ApplyEnd();
            active = false;
            onComplete?.Invoke();
        }

        internal void Rewind()
        {
            elapsed = 0f;
            if (startupDone) ApplyProgress(0f);
        }

        static float Evaluate(Ease ease, float t)
        {
            const float overshoot = 1.70158f;
            switch (ease)
            {
                case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
                case Ease.InBack: return t * t * ((overshoot + 1f) * t - overshoot);
                case Ease.OutBack: t -= 1f; return t * t * ((overshoot + 1f) * t + overshoot) + 1f;
                default: return -t * (t - 2f);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener(object target, float duration) : base(target, duration) { }

        internal abstract void SetEndValue(object newEndValue, bool snapStartValue);

        public Tweener ChangeEndValue(object newEndValue, float newDuration = -1, bool snapStartValue = false)
        {
            SetEndValue(newEndValue, snapStartValue);
            if (newDuration > 0) duration = newDuration;
            Rewind();
            return this;
        }
    }

    // A tweener of one value read by a getter and written by a setter (DOTween's TweenerCore).
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> interpolate;
        T startValue, endValue;

        internal ValueTweener(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> interpolate)
            : base(target, duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.interpolate = interpolate;
        }

        internal override void Startup() { startValue = getter(); }
        internal override void ApplyProgress(float easedProgress) { setter(interpolate(startValue, endValue, easedProgress)); }
        internal override void ApplyEnd() { setter(endValue); }

        internal override void SetEndValue(object newEndValue, bool snapStartValue)
        {
            endValue = (T)newEndValue;
            if (snapStartValue) startValue = getter();
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTween() { StandIn.Resetting += () => tweens.Clear(); }

        // Subscribes again on each new tween: StandIn.Reset drops the Frame subscribers.
        internal static void Add(Tween tween)
        {
            StandIn.Frame -= Update;
            StandIn.Frame += Update;
            tweens.Add(tween);
        }

        static void Update()
        {
            float deltaTime = Time.deltaTime;
            foreach (var tween in tweens.ToArray())
            {
                if (!tween.active) continue;
                try { tween.Update(deltaTime); }
                catch (Exception e) { tween.active = false; StandIn.Exceptions.Add(e); Debug.LogException(e); }
            }
            tweens.RemoveAll(tween => !tween.active);
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return new ValueTweener<float>(null, () => startValue, x => setter(x), endValue, duration, (a, b, t) => a + (b - a) * t);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.easeType = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            if (complete) t.Complete();
            t.active = false;
        }
    }
}
