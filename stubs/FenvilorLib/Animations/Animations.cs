// Replacement of the maker's framework: the tweens a Storyboard runs (a float, a Vector2 or a Vector3 from From to To).
using System;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Animations
{
    public abstract class AnimationBase
    {
        public TimeSpan Duration { get; set; }

        // Plays To back to From after From to To, doubling the time.
        public bool AutoReverse { get; set; }

        public bool RepeatForever { get; set; }

        // Null means linear.
        public Assets.FenvilorLib.Unity3D.Animations.EasingFunction.EasingFunctionBase EasingFunction { get; set; }

        // Each frame: the current value, boxed as float, Vector2 or Vector3.
        public event Action<object> Tick;

        internal bool Ended;

        // Ticks the value at this time since Begin; true once the animation has ended (the last tick is exact).
        internal bool Advance(double elapsed)
        {
            double duration = Duration.TotalSeconds;
            double period = AutoReverse ? 2 * duration : duration;
            bool ended = !RepeatForever && elapsed >= period;
            double t = ended ? period : period > 0 ? elapsed % period : 0;
            double progress = duration <= 0 ? (AutoReverse ? 0 : 1) : t <= duration ? t / duration : (period - t) / duration;
            float eased = EasingFunction == null ? (float)progress : EasingFunction.Ease((float)progress);
            Tick?.Invoke(ValueAt(eased));
            return ended;
        }

        protected abstract object ValueAt(float progress);
    }

    public class DoubleAnimation : AnimationBase
    {
        public float From { get; set; }

        public float To { get; set; }

        protected override object ValueAt(float progress)
        {
            return From + (To - From) * progress;
        }
    }

    public class Vector2Animation : AnimationBase
    {
        public Vector2 From { get; set; }

        public Vector2 To { get; set; }

        protected override object ValueAt(float progress)
        {
            return From + (To - From) * progress;
        }
    }

    public class Vector3Animation : AnimationBase
    {
        public Vector3 From { get; set; }

        public Vector3 To { get; set; }

        protected override object ValueAt(float progress)
        {
            return From + (To - From) * progress;
        }
    }
}
