/*
 * Plays short feedback motions on a letter label: an upward bounce for a wrong answer and a brief
 * enlargement for a right one. Both methods share one storyboard field attached to this object.
 * While that storyboard exists and reports IsEnabled, a new request of either kind is ignored;
 * otherwise the old storyboard is destroyed and replaced.
 */
using System;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Animations.EasingFunction;
using NGUI.Scripts.UI;
using UnityEngine;
using EasingFunction = Assets.FenvilorLib.Unity3D.Animations.EasingFunction;

namespace letters.Scripts.Pages.Identifying
{
    public class Letter : MonoBehaviour
    {
        private Storyboard _animation;

        public void IncorrectAnimation(UILabel letter)
        {
            if (_animation == null || !_animation.IsEnabled)
            {
                Utilities.DestroyAnimations(_animation);
                var from = letter.transform.localPosition;
                // Rises by a third of the label height, for example 30 units for a 90-high label,
                // and AutoReverse returns it to the start.
                var to = letter.transform.localPosition + new Vector3(0, letter.height / 3.0f);

                _animation = gameObject.AddComponent<Storyboard>();
                var animation = new Vector3Animation
                {
                    RepeatForever = false,
                    AutoReverse = true,
                    Duration = TimeSpan.FromMilliseconds(200),
                    From = from,
                    To = to,
                    EasingFunction = new QuinticEase() {EasingMode = EasingFunction.EasingMode.EaseInOut}
                };
                animation.Tick += value =>
                {
                    letter.transform.localPosition = (Vector3) value;
                };

                _animation.Children.Add(animation);
                _animation.Begin();
            }
        }

        public void CorrectAnimation(UILabel letter)
        {
            if (_animation == null || !_animation.IsEnabled)
            {
                Utilities.DestroyAnimations(_animation);
                var from = letter.transform.localScale;
                // Grows x and y by 20%, so a scale of (1, 1, 1) animates toward (1.2, 1.2, 0). The
                // z value is set to 0, and AutoReverse brings the scale back to its starting
                // value.
                var to = new Vector3(letter.transform.localScale.x * 1.2f, letter.transform.localScale.y * 1.2f, 0);

                _animation = gameObject.AddComponent<Storyboard>();
                var animation = new Vector3Animation
                {
                    RepeatForever = false,
                    AutoReverse = true,
                    Duration = TimeSpan.FromMilliseconds(200),
                    From = from,
                    To = to,
                    EasingFunction = new Linear() { EasingMode = EasingFunction.EasingMode.EaseIn }
                };
                animation.Tick += value =>
                {
                    letter.transform.localScale = (Vector3)value;
                };

                _animation.Children.Add(animation);
                _animation.Begin();
            }
        }
    }
}
