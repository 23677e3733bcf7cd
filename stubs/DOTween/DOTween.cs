// Stand-in for the DOTween animation library: sequences of intervals and callbacks, and moves of a
// transform's local position, advanced in game time by the engine stand-in's frames.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal Transform target;
        internal float elapsed;

        /// <summary>Advances by the given time; true once the tween has finished.</summary>
        internal abstract bool Step(float seconds);
    }

    public class Sequence : Tween
    {
        readonly List<(float at, TweenCallback callback)> callbacks = new List<(float, TweenCallback)>();
        float length;
        int next;

        public Sequence AppendInterval(float interval)
        {
            length += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            callbacks.Add((length, callback));
            return this;
        }

        internal override bool Step(float seconds)
        {
            elapsed += seconds;
            while (next < callbacks.Count && callbacks[next].at <= elapsed + 0.0001f)
            {
                callbacks[next++].callback();
            }
            return next == callbacks.Count && length <= elapsed + 0.0001f;
        }
    }

    class Move : Tween
    {
        internal Vector2 from, to;
        internal float duration;

        internal override bool Step(float seconds)
        {
            elapsed += seconds;
            // Moves linearly, whereas DOTween's default ease is OutQuad; the end position is still
            // reached when elapsed equals duration.
            float t = System.Math.Min(1, elapsed / duration);
            ((RectTransform)target).anchoredPosition = from + (to - from) * t;
            return t >= 1;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> playing = new List<Tween>();

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            playing.Add(sequence);
            return sequence;
        }

        public static int TotalPlayingTweens() => playing.Count;

        public static void KillAll() => playing.Clear();

        internal static void Add(Tween tween) => playing.Add(tween);

        internal static void Kill(Transform target) => playing.RemoveAll(t => t.target == target);

        internal static void Advance(float seconds)
        {
            foreach (Tween tween in playing.ToArray())
            {
                if (playing.Contains(tween) && tween.Step(seconds))
                {
                    playing.Remove(tween);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static void DOKill(this Component target)
        {
            DOTween.Kill(target.transform);
        }

        /// <summary>
        /// Returns nothing and moves anchoredPosition, whereas DOTween's DOLocalMove returns its
        /// tween and moves localPosition.
        /// </summary>
        public static void DOLocalMove(this Transform target, Vector3 to, float duration)
        {
            var rect = (RectTransform)target;
            DOTween.Add(new Move { target = target, from = rect.anchoredPosition, to = to, duration = duration });
        }
    }
}
