// Stands in for UniRx (namespace UniRx): Observable.Timer and Repeat, Subscribe, AddTo and
// AsAsyncOperationObservable, as the game's scripts call them. They run on the frame loop
// (UnityEngine.StandIn.Frame, after LateUpdate) and call back on its thread; timers use Time.time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<long> Timer(TimeSpan dueTime) { return new TimerObservable(dueTime); }

        public static IObservable<T> Repeat<T>(this IObservable<T> source) { return new RepeatObservable<T>(source); }

        sealed class TimerObservable : IObservable<long>
        {
            readonly TimeSpan dueTime;
            internal TimerObservable(TimeSpan dueTime) { this.dueTime = dueTime; }

            public IDisposable Subscribe(IObserver<long> observer)
            {
                float startTime = Time.time, seconds = (float)dueTime.TotalSeconds;
                return FrameLoop.Add(() =>
                {
                    if (Time.time - startTime < seconds) return false;
                    observer.OnNext(0L);
                    observer.OnCompleted();
                    return true;
                });
            }
        }

        // Subscribes to the source again each time it completes, until disposed.
        sealed class RepeatObservable<T> : IObservable<T>
        {
            readonly IObservable<T> source;
            internal RepeatObservable(IObservable<T> source) { this.source = source; }

            public IDisposable Subscribe(IObserver<T> observer)
            {
                var subscription = new Subscription(source, observer);
                subscription.Run();
                return subscription;
            }

            sealed class Subscription : IDisposable
            {
                readonly IObservable<T> source;
                readonly IObserver<T> observer;
                IDisposable current;
                bool disposed;

                internal Subscription(IObservable<T> source, IObserver<T> observer) { this.source = source; this.observer = observer; }

                internal void Run()
                {
                    if (disposed) return;
                    current = source.Subscribe(new AnonymousObserver<T>(observer.OnNext, observer.OnError, Run));
                }

                public void Dispose()
                {
                    disposed = true;
                    current?.Dispose();
                }
            }
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new AnonymousObserver<T>(onNext, e => throw e, () => { }));
        }
    }

    public static class DisposableExtensions
    {
        // Disposed when the GameObject is destroyed (at once if it already is).
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null) { disposable.Dispose(); return disposable; }
            FrameLoop.DisposeWith(gameObject, disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable
        {
            if (gameObjectComponent == null) { disposable.Dispose(); return disposable; }
            return disposable.AddTo(gameObjectComponent.gameObject);
        }
    }

    public static class AsyncOperationExtensions
    {
        // Gives the operation once it is done, then completes.
        public static IObservable<T> AsAsyncOperationObservable<T>(this T asyncOperation) where T : AsyncOperation
        {
            return new AsyncOperationObservable<T>(asyncOperation);
        }

        sealed class AsyncOperationObservable<T> : IObservable<T> where T : AsyncOperation
        {
            readonly T asyncOperation;
            internal AsyncOperationObservable(T asyncOperation) { this.asyncOperation = asyncOperation; }

            public IDisposable Subscribe(IObserver<T> observer)
            {
                Func<bool> step = () =>
                {
                    if (!asyncOperation.isDone) return false;
                    observer.OnNext(asyncOperation);
                    observer.OnCompleted();
                    return true;
                };
                return step() ? FrameLoop.Done : FrameLoop.Add(step);
            }
        }
    }

    sealed class AnonymousObserver<T> : IObserver<T>
    {
        readonly Action<T> onNext;
        readonly Action<Exception> onError;
        readonly Action onCompleted;

        internal AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            this.onNext = onNext;
            this.onError = onError;
            this.onCompleted = onCompleted;
        }

        public void OnNext(T value) { onNext(value); }
        public void OnError(Exception error) { onError(error); }
        public void OnCompleted() { onCompleted(); }
    }

    // The main-thread loop: once per frame, disposes what was added to destroyed GameObjects, then runs each
    // pending step (a step returns true when it is finished).
    static class FrameLoop
    {
        sealed class Step : IDisposable
        {
            internal Func<bool> run;
            internal bool disposed;
            public void Dispose() { disposed = true; }
        }

        static readonly List<Step> steps = new List<Step>();
        static readonly List<KeyValuePair<GameObject, IDisposable>> owned = new List<KeyValuePair<GameObject, IDisposable>>();
        internal static readonly IDisposable Done = new Step { disposed = true };
        static FrameLoop() { StandIn.Resetting += () => { steps.Clear(); owned.Clear(); }; }

        // Subscribes again on each new step: StandIn.Reset drops the Frame subscribers.
        internal static IDisposable Add(Func<bool> run)
        {
            StandIn.Frame -= Update;
            StandIn.Frame += Update;
            var step = new Step { run = run };
            steps.Add(step);
            return step;
        }

        internal static void DisposeWith(GameObject gameObject, IDisposable disposable)
        {
            owned.Add(new KeyValuePair<GameObject, IDisposable>(gameObject, disposable));
        }

        static void Update()
        {
            foreach (var pair in owned.ToArray())
            {
                // A pair is disposed on the first frame-loop pass after its GameObject is
                // destroyed; UniRx disposes it from the object's OnDestroy.
                if (pair.Key != null) continue;
                owned.Remove(pair);
                pair.Value.Dispose();
            }
            foreach (var step in steps.ToArray())
            {
                if (step.disposed) continue;
                try { if (step.run()) step.disposed = true; }
                catch (Exception e) { step.disposed = true; StandIn.Exceptions.Add(e); Debug.LogException(e); }
            }
            steps.RemoveAll(step => step.disposed);
        }
    }
}
