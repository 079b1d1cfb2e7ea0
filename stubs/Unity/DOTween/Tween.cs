// Stand-in for DOTween's DG.Tweening.Tween, Tweener and TweenCallback (DOTween stand-in, not the real package).
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>A change over time, moved on each frame by the player loop (linear, no easing).</summary>
    public abstract class Tween
    {
        internal object target;
        internal double startTime;
        internal float duration;
        internal TweenCallback onComplete;

        /// <summary>Sets the target to the value at this share (0..1) of the way; at 1 exactly the end value.</summary>
        internal abstract void Apply(float share);
    }

    public class Tweener : Tween
    {
        private readonly Action<float> apply;

        internal Tweener(object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
        }

        internal override void Apply(float share)
        {
            apply(share);
        }
    }

    public enum RotateMode
    {
        /// <summary>The shortest way to the end angles.</summary>
        Fast,
        /// <summary>Straight from the start angles to the end angles, turning past 360 if they say so.</summary>
        FastBeyond360
    }
}
