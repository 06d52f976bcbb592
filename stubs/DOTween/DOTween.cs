/*
 * Stand-in for DOTween (not DOTween itself): DOPunchScale, DOLocalMoveY, DOFade on AudioSource,
 * SetEase, OnComplete and Kill. A tween moves its value over its duration on the frames, reaches
 * its end value on a later frame, then calls OnComplete. Eases are taken and not shaped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,
        Linear,
        OutBounce,
    }

    public class Tween
    {
        internal float duration, elapsed;
        internal Action<float> apply;
        internal TweenCallback onComplete;
        internal bool killed;
    }

    public sealed class Tweener : Tween
    {
    }

    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();

        internal static Tweener To(float duration, Action<float> apply)
        {
            var tween = new Tweener { duration = duration, apply = apply };
            running.Add(tween);
            return tween;
        }

        internal static void Update(float deltaTime)
        {
            foreach (var tween in running.ToArray())
            {
                if (tween.killed) continue;
                tween.elapsed += deltaTime;
                var t = tween.duration <= 0 ? 1f : Math.Min(1f, tween.elapsed / tween.duration);
                tween.apply(t);
                if (t < 1f) continue;
                tween.killed = true;
                tween.onComplete?.Invoke();
            }
            running.RemoveAll(t => t.killed);
        }

        internal static void Clear() => running.Clear();
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween => tween;

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween; with complete, sets its end value and calls OnComplete. A null tween is let be.</summary>
        public static void Kill(this Tween tween, bool complete = false)
        {
            if (tween == null || tween.killed) return;
            tween.killed = true;
            if (!complete) return;
            tween.apply(1f);
            tween.onComplete?.Invoke();
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Punches the scale out and back: it ends where it began.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            var start = target.localScale;
            return DOTween.To(duration, t => target.localScale = t < 1f ? start + punch * (float)Math.Sin(Math.PI * t) : start);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            var startY = target.localPosition.y;
            return DOTween.To(duration, t =>
            {
                var position = target.localPosition;
                position.y = startY + (endValue - startY) * t;
                target.localPosition = position;
            });
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            var start = target.volume;
            return DOTween.To(duration, t => target.volume = start + (endValue - start) * t);
        }
    }
}
