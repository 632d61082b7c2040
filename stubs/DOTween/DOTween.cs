// Stand-in for DOTween (a tween library, not on these machines): the punch rotation that the code
// calls, run over the engine's simulated time, with its ease and completion callback.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// DOTween's Ease also has back, bounce, elastic and more; only these exist here.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
    }

    public class Tweener
    {
        static readonly List<Tweener> sRunning = new List<Tweener>();

        internal float mDuration;
        internal float mElapsed;
        internal Ease mEase = Ease.OutQuad;
        internal Action<float> mApply;
        internal TweenCallback mOnComplete;

        static Tweener()
        {
            Engine.AfterUpdate += Tick;
        }

        internal static Tweener Run(float duration, Action<float> apply)
        {
            var t = new Tweener { mDuration = duration, mApply = apply };
            sRunning.Add(t);
            return t;
        }

        static void Tick()
        {
            foreach (Tweener t in sRunning.ToArray())
            {
                t.mElapsed += Time.deltaTime;
                float x = t.mDuration > 0f ? Mathf.Clamp01(t.mElapsed / t.mDuration) : 1f;
                t.mApply(Eased(t.mEase, x));
                if (x < 1f) continue;
                sRunning.Remove(t);
                if (t.mOnComplete != null) t.mOnComplete();
            }
        }

        static float Eased(Ease ease, float x)
        {
            switch (ease)
            {
                case Ease.InSine: return 1f - Mathf.Cos(x * Mathf.PI / 2f);
                case Ease.OutSine: return Mathf.Sin(x * Mathf.PI / 2f);
                case Ease.InOutSine: return (1f - Mathf.Cos(x * Mathf.PI)) / 2f;
                case Ease.InQuad: return x * x;
                case Ease.OutQuad: return x * (2f - x);
                case Ease.InOutQuad: return x < 0.5f ? 2f * x * x : 1f - 2f * (1f - x) * (1f - x);
                default: return x;
            }
        }
    }

    /// <summary>
    /// An extension on Transform in DOTween, with vibrato and elasticity optional; here a plain
    /// static method needing all arguments.
    /// </summary>
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Shakes the rotation by punch and back to where it started: vibrato swings that fade out
        /// over the duration, the swings back scaled by elasticity (0 to 1).
        /// </summary>
        public static Tweener DOPunchRotation(Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            Quaternion start = target.localRotation;
            return Tweener.Run(duration, x =>
            {
                float swing = Mathf.Sin(x * Mathf.Max(1f, vibrato) * Mathf.PI) * (1f - x);
                if (swing < 0f) swing *= Mathf.Clamp01(elasticity);
                target.localRotation = start * Quaternion.Euler(punch * swing);
            });
        }
    }

    /// <summary>
    /// Extension methods in DOTween; here the tweener is a plain first argument.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static Tweener SetEase(Tweener t, Ease ease)
        {
            t.mEase = ease;
            return t;
        }

        public static Tweener OnComplete(Tweener t, TweenCallback action)
        {
            t.mOnComplete = action;
            return t;
        }
    }
}
