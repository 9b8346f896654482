// Replacement of the maker's framework: easing functions, mapping normalised time (0..1) to progress.
using System;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Animations.EasingFunction
{
    public enum EasingMode
    {
        EaseIn,
        EaseOut,
        EaseInOut
    }

    public abstract class EasingFunctionBase
    {
        public EasingMode EasingMode { get; set; } = EasingMode.EaseOut;

        // EaseIn is the curve itself, EaseOut its mirror, EaseInOut the first half of one and the second of the other.
        public virtual float Ease(float t)
        {
            switch (EasingMode)
            {
                case EasingMode.EaseIn:
                    return EaseIn(t);
                case EasingMode.EaseOut:
                    return 1 - EaseIn(1 - t);
                default:
                    return t < 0.5f ? EaseIn(2 * t) / 2 : 1 - EaseIn(2 - 2 * t) / 2;
            }
        }

        protected abstract float EaseIn(float t);
    }

    // Progress equals time in every mode.
    public class Linear : EasingFunctionBase
    {
        protected override float EaseIn(float t)
        {
            return t;
        }
    }

    public class SineEase : EasingFunctionBase
    {
        protected override float EaseIn(float t)
        {
            return 1 - (float)Math.Cos(t * Math.PI / 2);
        }
    }

    public class PowerEase : EasingFunctionBase
    {
        public int Power { get; set; } = 2;

        protected override float EaseIn(float t)
        {
            return (float)Math.Pow(t, Power);
        }
    }

    public class QuadraticEase : EasingFunctionBase
    {
        protected override float EaseIn(float t)
        {
            return t * t;
        }
    }

    public class CubicEase : EasingFunctionBase
    {
        protected override float EaseIn(float t)
        {
            return t * t * t;
        }
    }

    public class QuinticEase : EasingFunctionBase
    {
        protected override float EaseIn(float t)
        {
            return t * t * t * t * t;
        }
    }

    // Pulls back by Amplitude before moving on.
    public class BackEase : EasingFunctionBase
    {
        public float Amplitude { get; set; } = 1;

        protected override float EaseIn(float t)
        {
            return t * t * t - t * Amplitude * (float)Math.Sin(t * Math.PI);
        }
    }

    // Progress read from an AnimationCurve; the mode does not apply.
    public class CurveEase : EasingFunctionBase
    {
        public AnimationCurve Curve { get; set; }

        public override float Ease(float t)
        {
            return Curve == null ? t : Curve.Evaluate(t);
        }

        protected override float EaseIn(float t)
        {
            return t;
        }
    }
}
