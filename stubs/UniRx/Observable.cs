// Stand-in for UniRx (Reactive Extensions for Unity): operators handed on to System.Reactive, timed ones on game time.
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using UnityEngine;
using UnityEngine.UI;
using UniRx.Triggers;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    /// <summary>
    /// Unlike UniRx's Subject, it has no HasObservers or Dispose; errors and completion follow
    /// System.Reactive's Subject.
    /// </summary>
    public class Subject<T> : System.Reactive.Subjects.ISubject<T>
    {
        readonly System.Reactive.Subjects.Subject<T> inner = new System.Reactive.Subjects.Subject<T>();

        public void OnNext(T value) => inner.OnNext(value);
        public void OnError(Exception error) => inner.OnError(error);
        public void OnCompleted() => inner.OnCompleted();
        public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);
    }

    public static class Observable
    {
        public static IObservable<T> Return<T>(T value) => Rx.Return(value);
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);
        public static IObservable<R> Select<T, R>(this IObservable<T> source, Func<T, R> selector) => Rx.Select(source, selector);
        public static IObservable<R> SelectMany<T, R>(this IObservable<T> source, Func<T, IObservable<R>> selector) => Rx.SelectMany(source, selector);
        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext) => Rx.Do(source, onNext);
        public static IObservable<T> Take<T>(this IObservable<T> source, int count) => Rx.Take(source, count);
        public static IObservable<T> Merge<T>(this IObservable<T> first, params IObservable<T>[] others) => Rx.Merge(first, Rx.Merge(others));

        public static IObservable<long> Interval(TimeSpan period) => Rx.Interval(period, GameLoop.Scheduler);
        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Delay(source, dueTime, GameLoop.Scheduler);
        public static IObservable<T> Throttle<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Throttle(source, dueTime, GameLoop.Scheduler);
        public static IObservable<T> Sample<T>(this IObservable<T> source, TimeSpan interval) => Rx.Sample(source, interval, GameLoop.Scheduler);

        public static IObservable<long> EveryUpdate()
        {
            return Rx.Create<long>(observer =>
            {
                long frame = 0;
                return GameLoop.EveryFrame(() => observer.OnNext(frame++));
            });
        }

        public static IObservable<T> RepeatUntilDestroy<T>(this IObservable<T> source, Component target)
        {
            return Rx.Create<T>(observer =>
            {
                var current = new SerialDisposable();
                var life = new CompositeDisposable(current);
                bool stopped = false;
                Action stop = () =>
                {
                    if (stopped)
                        return;
                    stopped = true;
                    life.Dispose();
                    observer.OnCompleted();
                };
                Action subscribe = null;
                subscribe = () =>
                {
                    if (stopped)
                        return;
                    if (target == null)
                    {
                        stop();
                        return;
                    }
                    current.Disposable = source.Subscribe(observer.OnNext, observer.OnError,
                        () => life.Add(GameLoop.NextFrame(subscribe)));
                };
                if (target == null)
                {
                    observer.OnCompleted();
                    return Disposable.Empty;
                }
                ObservableDestroyTrigger trigger = ObservableDestroyTrigger.On(target.gameObject);
                trigger.onDestroy += stop;
                life.Add(Disposable.Create(() => trigger.onDestroy -= stop));
                subscribe();
                return Disposable.Create(() =>
                {
                    stopped = true;
                    life.Dispose();
                });
            });
        }

        public static IDisposable SubscribeToText(this IObservable<string> source, Text text)
        {
            return source.Subscribe(s => text.text = s);
        }
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            ObservableDestroyTrigger.On(component.gameObject).onDestroy += disposable.Dispose;
            return disposable;
        }
    }

    internal class GameLoop : MonoBehaviour
    {
        static GameLoop instance;
        readonly HistoricalScheduler scheduler = new HistoricalScheduler();
        readonly List<Action> perFrame = new List<Action>();

        static GameLoop Get()
        {
            if (instance == null)
            {
                var go = new GameObject("[UniRx]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<GameLoop>();
            }
            return instance;
        }

        internal static IScheduler Scheduler => Get().scheduler;

        internal static IDisposable EveryFrame(Action action)
        {
            GameLoop loop = Get();
            loop.perFrame.Add(action);
            return Disposable.Create(() => loop.perFrame.Remove(action));
        }

        internal static IDisposable NextFrame(Action action)
        {
            var once = new SingleAssignmentDisposable();
            once.Disposable = EveryFrame(() =>
            {
                once.Dispose();
                action();
            });
            return once;
        }

        void Update()
        {
            scheduler.AdvanceBy(TimeSpan.FromSeconds(Time.deltaTime));
            foreach (Action a in perFrame.ToArray())
            {
                if (perFrame.Contains(a))
                    a();
            }
        }

        void OnDestroy()
        {
            perFrame.Clear();
        }
    }
}
