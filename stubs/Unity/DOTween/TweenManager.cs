// Stand-in for DOTween's tween runner (DOTween stand-in, not the real package).
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>The running tweens; PlayerLoop advances them each frame.</summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> running = new List<Tween>();

        public static void Add(Tween tween)
        {
            tween.startTime = UnityEngine.PlayerLoop.Now;
            running.Add(tween);
        }

        /// <summary>Moves each tween on; a finished one lands on its end value, leaves, then calls OnComplete.</summary>
        public static void Advance(double now)
        {
            foreach (Tween tween in running.ToArray())
            {
                double elapsed = now - tween.startTime;
                if (elapsed >= tween.duration - 1e-6)
                {
                    tween.Apply(1f);
                    running.Remove(tween);
                    tween.onComplete?.Invoke();
                }
                else
                {
                    tween.Apply((float)(elapsed / tween.duration));
                }
            }
        }

        public static int Kill(object target)
        {
            return running.RemoveAll(tween => tween.target == target);
        }

        public static void Clear()
        {
            running.Clear();
        }
    }
}
