// Replacement for the DOTween tween library (DG.Tweening) doing the real work: the Transform tweens the
// game starts (DOMove, DORotate, DOLocalMoveX, DOLocalMoveY, DOShakeScale), their eases and OnComplete.
// Tweens advance every frame from the engine stand-in's EngineHost.LateFrame by Time.deltaTime (game
// time), read their start value on their first frame and stop, without completing, once their target
// is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad,
        InOutQuart
    }

    /// <summary>A running tween; its setters return it so that calls chain.</summary>
    public class Tweener
    {
        private static readonly List<Tweener> running = new List<Tweener>();
        private static bool hooked;

        private readonly UnityEngine.Object target;
        private readonly float duration;
        private readonly Func<Action<float>> start;
        private Action<float> apply;
        private float elapsed;
        private Ease ease = Ease.OutQuad;
        private Action onComplete;

        /// <summary>start reads the start value and gives the setter for an eased progress (0 to 1).</summary>
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> start)
        {
            this.target = target;
            this.duration = duration;
            this.start = start;
            if (!hooked)
            {
                hooked = true;
                EngineHost.LateFrame += UpdateAll;
            }
            running.Add(this);
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        private static void UpdateAll()
        {
            foreach (Tweener tween in running.ToArray())
            {
                if (!tween.target)
                {
                    running.Remove(tween);
                    continue;
                }
                if (tween.apply == null)
                {
                    tween.apply = tween.start();
                }
                tween.elapsed += Time.deltaTime;
                float t = tween.duration > 0f ? Math.Min(1f, tween.elapsed / tween.duration) : 1f;
                tween.apply(Evaluate(tween.ease, t));
                if (t >= 1f)
                {
                    running.Remove(tween);
                    if (tween.onComplete != null)
                    {
                        tween.onComplete();
                    }
                }
            }
        }

        private static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.OutQuad:
                    return 1f - (1f - t) * (1f - t);
                case Ease.InOutQuart:
                    return t < 0.5f ? 8f * t * t * t * t : 1f - (float)Math.Pow(2f - 2f * t, 4) / 2f;
                default:
                    return t;
            }
        }
    }

    /// <summary>The tweens started on a Transform.</summary>
    public static class TransformTweens
    {
        public static Tweener DOMove(this Transform transform, Vector3 endValue, float duration)
        {
            return new Tweener(transform, duration, () =>
            {
                Vector3 from = transform.position;
                return e => transform.position = Vector3.LerpUnclamped(from, endValue, e);
            });
        }

        /// <summary>Turns the shortest way to the rotation given as Euler angles in degrees.</summary>
        public static Tweener DORotate(this Transform transform, Vector3 endValue, float duration)
        {
            return new Tweener(transform, duration, () =>
            {
                Quaternion from = transform.rotation;
                Quaternion to = Quaternion.Euler(endValue);
                return e => transform.rotation = Quaternion.Slerp(from, to, e);
            });
        }

        public static Tweener DOLocalMoveX(this Transform transform, float endValue, float duration)
        {
            return new Tweener(transform, duration, () =>
            {
                float from = transform.localPosition.x;
                return e =>
                {
                    Vector3 p = transform.localPosition;
                    transform.localPosition = new Vector3(from + (endValue - from) * e, p.y, p.z);
                };
            });
        }

        public static Tweener DOLocalMoveY(this Transform transform, float endValue, float duration)
        {
            return new Tweener(transform, duration, () =>
            {
                float from = transform.localPosition.y;
                return e =>
                {
                    Vector3 p = transform.localPosition;
                    transform.localPosition = new Vector3(p.x, from + (endValue - from) * e, p.z);
                };
            });
        }

        /// <summary>
        /// Swells and shrinks the scale around its start value vibrato times, by up to strength (fading
        /// out over the tween when fadeOut), and ends on the start scale.
        /// </summary>
        public static Tweener DOShakeScale(this Transform transform, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return new Tweener(transform, duration, () =>
            {
                Vector3 from = transform.localScale;
                return e =>
                {
                    float size = strength * (fadeOut ? 1f - e : 1f) * (float)Math.Sin(Math.PI * vibrato * e);
                    transform.localScale = e >= 1f ? from : from + Vector3.one * size;
                };
            });
        }
    }
}
