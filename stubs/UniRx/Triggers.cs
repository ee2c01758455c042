// Stand-in for UniRx.Triggers (UniRx's observable Unity messages): hidden components that turn messages into streams.
using System;
using System.Reactive;
using UnityEngine;

namespace UniRx.Triggers
{
    public static class ObservableTriggerExtensions
    {
        /// <summary>
        /// Neither extension here checks for a null argument, so reading its object throws; UniRx
        /// returns an empty stream instead.
        /// </summary>
        public static IObservable<Unit> UpdateAsObservable(this Component component)
        {
            return ObservableUpdateTrigger.On(component.gameObject).update;
        }

        public static IObservable<Collider> OnTriggerEnterAsObservable(this GameObject gameObject)
        {
            return ObservableTriggerTrigger.On(gameObject).enter;
        }
    }

    public abstract class ObservableTrigger<T> : MonoBehaviour where T : ObservableTrigger<T>
    {
        internal static T On(GameObject gameObject)
        {
            T trigger = gameObject.GetComponent<T>();
            return trigger != null ? trigger : gameObject.AddComponent<T>();
        }
    }

    public class ObservableUpdateTrigger : ObservableTrigger<ObservableUpdateTrigger>
    {
        internal readonly Subject<Unit> update = new Subject<Unit>();

        void Update() => update.OnNext(Unit.Default);
        void OnDestroy() => update.OnCompleted();
    }

    public class ObservableTriggerTrigger : ObservableTrigger<ObservableTriggerTrigger>
    {
        internal readonly Subject<Collider> enter = new Subject<Collider>();

        void OnTriggerEnter(Collider other) => enter.OnNext(other);
        void OnDestroy() => enter.OnCompleted();
    }

    public class ObservableDestroyTrigger : ObservableTrigger<ObservableDestroyTrigger>
    {
        internal event Action onDestroy;

        void OnDestroy() => onDestroy?.Invoke();
    }
}
