// Replacement of the maker's framework: the base of popups. A popup opens when it is created and
// closes through Close (the navigation controller's GoBack closes the page's top popup); both
// scale ObjectForOpenCloseAnimation in and out, unless AnimateOpenClose is false or there is no
// such object. Once closed it raises ClosedEvent and destroys itself.
using System;
using Assets.FenvilorLib.Unity3D.Animations;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Popup
{
    public class PopUpBase : MonoBehaviour
    {
        private static readonly TimeSpan AnimationDuration = TimeSpan.FromMilliseconds(250);

        private Storyboard _storyboard;

        // Read when a popup opens and when it closes.
        public static bool AnimateOpenClose { get; set; } = true;

        public event Action ClosedEvent;

        protected virtual Transform ObjectForOpenCloseAnimation
        {
            get { return transform; }
        }

        protected virtual void Awake()
        {
            var target = ObjectForOpenCloseAnimation;
            if (AnimateOpenClose && target != null)
            {
                Animate(target, Vector3.zero, target.localScale, null);
            }
        }

        public void Close()
        {
            var target = ObjectForOpenCloseAnimation;
            if (AnimateOpenClose && target != null)
            {
                Animate(target, target.localScale, Vector3.zero, Closed);
            }
            else
            {
                Closed();
            }
        }

        private void Closed()
        {
            if (ClosedEvent != null)
            {
                ClosedEvent();
            }
            Destroy(gameObject);
        }

        private void Animate(Transform target, Vector3 from, Vector3 to, Action completed)
        {
            if (_storyboard != null)
            {
                Destroy(_storyboard);
            }
            _storyboard = gameObject.AddComponent<Storyboard>();
            var animation = new Vector3Animation { From = from, To = to, Duration = AnimationDuration };
            animation.Tick += value => target.localScale = (Vector3)value;
            _storyboard.Children.Add(animation);
            _storyboard.Completed += (sender, args) =>
            {
                target.localScale = to;
                if (completed != null)
                {
                    completed();
                }
            };
            _storyboard.Begin();
        }
    }
}
