/*
 * Slides a boat in from the right to x 0 and hides it when it arrives. Init parks the boat at x
 * 850, shows it and starts a 4.5 s quadratic ease-out Storyboard on the given GameObject. On
 * completion the boat is deactivated and BoatAnimationCompleted is called.
 */
using System;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Animations.EasingFunction;
using UnityEngine;

namespace letters.Scripts.Pages.Recognizing
{
    public class BoatShift : MonoBehaviour
    {
        public Storyboard BoatShiftAnimation;
        public Action BoatAnimationCompleted;

        public void Init(Transform boat, GameObject go)
        {
            // Any boat animation still running is stopped and destroyed before a new Storyboard is
            // added.
            if (BoatShiftAnimation != null)
            {
                Utilities.DestroyAnimations(BoatShiftAnimation);
            }

            // Only x changes; the boat keeps its current y at both ends.
            var startPosition = new Vector3(850, boat.localPosition.y, 0);
            var endPosition = new Vector3(0, boat.localPosition.y, 0);

            boat.localPosition = startPosition;
            boat.gameObject.SetActive(true);

            BoatAnimation(startPosition, endPosition, boat, go);
        }

        private void BoatAnimation(Vector3 startPosition, Vector3 endPosition, Transform boat, GameObject go)
        {
            // The Storyboard goes on go, not on this component, and is kept so that the next Init
            // can destroy it.
            BoatShiftAnimation = go.AddComponent<Storyboard>();
            var anim = new Vector3Animation
            {
                RepeatForever = false,
                AutoReverse = false,
                Duration = TimeSpan.FromMilliseconds(4500),
                From = startPosition,
                To = endPosition,
                EasingFunction = new QuadraticEase {EasingMode = Assets.FenvilorLib.Unity3D.Animations.EasingFunction.EasingMode.EaseOut}
            };

            BoatShiftAnimation.Children.Add(anim);
            anim.Tick += delegate (object value){ boat.localPosition = (Vector3)value; };
            BoatShiftAnimation.Completed += delegate
            {
                boat.gameObject.SetActive(false);
                // Invoked without a null check, so it must be assigned before the animation ends.
                BoatAnimationCompleted();
            };
            BoatShiftAnimation.Begin();
        }
    }
}
