// Stand-in for DOTween (DG.Tweening, tweening library): tweens move values over time, advanced each frame by a hidden runner.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class Tweener
    {
        readonly Object target;
        readonly bool hasTarget;
        readonly float duration;
        readonly Action begin;
        readonly Action<float> apply;
        internal readonly bool timeScaleIndependent = DOTween.defaultTimeScaleIndependent;
        internal bool active = true;
        float elapsed;
        bool started;

        internal Tweener(Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            hasTarget = !ReferenceEquals(target, null);
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        internal void Advance(float dt)
        {
            if (hasTarget && target == null)
            {
                active = false;
                return;
            }
            if (!started)
            {
                started = true;
                begin();
            }
            elapsed += dt;
            float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
            apply(1 - (1 - t) * (1 - t));
            if (t >= 1)
                active = false;
        }
    }

    public static class DOTween
    {
        public static bool defaultTimeScaleIndependent;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(null, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);
        }

        /// <summary>
        /// Clear(true) here only kills the tweens and resets defaultTimeScaleIndependent, keeping
        /// the runner object. DOTween's own Clear(true) also destroys its GameObject and resets all
        /// of its settings.
        /// </summary>
        public static void Clear(bool destroy = false)
        {
            TweenRunner.KillAll();
            if (destroy)
                defaultTimeScaleIndependent = false;
        }

        internal static Tweener Make<T>(Object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            T start = default;
            return Make(target, () => start = getter(), t => setter(lerp(start, endValue, t)), duration);
        }

        internal static Tweener Make(Object target, Action begin, Action<float> apply, float duration)
        {
            var tween = new Tweener(target, duration, begin, apply);
            TweenRunner.Add(tween);
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.Make(target, () => target.color, c => target.color = c, endValue, duration, Color.LerpUnclamped);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration, Mathf.LerpUnclamped);
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.volume, v => target.volume = v, endValue, duration, Mathf.LerpUnclamped);
        }

        public static Tweener DOPitch(this AudioSource target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.pitch, v => target.pitch = v, endValue, duration, Mathf.LerpUnclamped);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(target, () => target.position, v => target.position = v, endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.anchoredPosition.y, v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v), endValue, duration, Mathf.LerpUnclamped);
        }

        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration)
        {
            Quaternion start = Quaternion.identity, end = Quaternion.identity;
            return DOTween.Make(target, () =>
            {
                start = target.rotation;
                Vector3 dir = towards - target.position;
                end = dir == Vector3.zero ? start : Quaternion.LookRotation(dir);
            }, t => target.rotation = Quaternion.SlerpUnclamped(start, end, t), duration);
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 start = Vector3.zero;
            float swings = Mathf.Max(vibrato, 0) * 2 + 1;
            return DOTween.Make(target, () => start = target.localPosition, s =>
            {
                float wave = Mathf.Sin(s * Mathf.PI * swings);
                if (wave < 0)
                    wave *= Mathf.Clamp01(elasticity);
                target.localPosition = start + punch * (wave * (1 - s));
            }, duration);
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        readonly List<Tweener> tweens = new List<Tweener>();

        static TweenRunner Get()
        {
            if (instance == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenRunner>();
            }
            return instance;
        }

        internal static void Add(Tweener tween) => Get().tweens.Add(tween);

        internal static void KillAll()
        {
            if (instance != null)
                instance.OnDestroy();
        }

        void Update()
        {
            foreach (Tweener t in tweens.ToArray())
            {
                if (t.active)
                    t.Advance(t.timeScaleIndependent ? Time.unscaledDeltaTime : Time.deltaTime);
            }
            tweens.RemoveAll(t => !t.active);
        }

        void OnDestroy()
        {
            foreach (Tweener t in tweens)
                t.active = false;
            tweens.Clear();
        }
    }
}
