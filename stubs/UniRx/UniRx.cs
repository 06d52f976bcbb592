/*
 * Stand-in for UniRx (not UniRx itself): Subject, ISubject, Unit, ReactiveProperty,
 * Observable.Timer (fired by the frame loop's clock) and Merge, and Button.OnClickAsObservable.
 * It uses System's IObservable, as UniRx's current versions do, and hands the work on to
 * System.Reactive; Subscribe(Action) is System.Reactive's.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using Rx = System.Reactive;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UniRx
{
    [Serializable]
    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    public interface ISubject<T> : Rx.Subjects.ISubject<T>
    {
    }

    public class Subject<T> : ISubject<T>
    {
        readonly Rx.Subjects.Subject<T> inner = new Rx.Subjects.Subject<T>();

        public void OnNext(T value) => inner.OnNext(value);
        public void OnError(Exception error) => inner.OnError(error);
        public void OnCompleted() => inner.OnCompleted();
        public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);
    }

    public class ReactiveProperty<T> : IObservable<T>
    {
        readonly Rx.Subjects.BehaviorSubject<T> inner = new Rx.Subjects.BehaviorSubject<T>(default(T));

        public T Value
        {
            get => inner.Value;
            set => inner.OnNext(value);
        }

        public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);
    }

    [Serializable]
    public class StringReactiveProperty : ReactiveProperty<string>
    {
    }

    public static class Observable
    {
        /// <summary>The clock of the frame loop: each frame moves it on by the frame's time.</summary>
        internal static HistoricalScheduler MainThread { get; private set; } = new HistoricalScheduler();

        internal static void ResetMainThread() => MainThread = new HistoricalScheduler();

        public static IObservable<long> Timer(TimeSpan dueTime) => Rx.Linq.Observable.Timer(dueTime, MainThread);

        public static IObservable<T> Merge<T>(IEnumerable<IObservable<T>> sources) => Rx.Linq.Observable.Merge(sources);
    }

    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button)
            => Rx.Linq.Observable.Create<Unit>(observer =>
            {
                UnityAction call = () => observer.OnNext(Unit.Default);
                button.onClick.AddListener(call);
                return Disposable.Create(() => button.onClick.RemoveListener(call));
            });
    }
}

namespace UniRx.Triggers
{
    /// <summary>The namespace the game imports; the game calls nothing of it.</summary>
    internal static class ObservableTriggerExtensions
    {
    }
}
