// Replacement of the maker's framework: Storyboard, a component that runs its child animations together on game time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Animations
{
    public class Storyboard : MonoBehaviour
    {
        private readonly List<AnimationBase> _children = new List<AnimationBase>();
        private double _elapsed;
        private int _run;

        public List<AnimationBase> Children
        {
            get { return _children; }
        }

        // True from Begin until every child has ended or Stop is called.
        public bool IsEnabled { get; private set; }

        public bool IsDestroyOnStop { get; set; }

        // Raised once when every child has ended; never by Stop, never while a child repeats forever.
        public event EventHandler Completed;

        // Starts (or restarts) every child from its From.
        public void Begin()
        {
            _elapsed = 0;
            _run++;
            foreach (var child in _children)
            {
                child.Ended = false;
            }
            IsEnabled = true;
        }

        public void Stop()
        {
            IsEnabled = false;
            if (IsDestroyOnStop)
            {
                Destroy(this);
            }
        }

        // Runs only while the object is active, as Unity's Update does, so a hidden page's animations wait.
        private void Update()
        {
            if (!IsEnabled)
            {
                return;
            }
            _elapsed += Time.deltaTime;
            int run = _run;
            bool allEnded = true;
            foreach (var child in _children.ToArray())
            {
                if (!child.Ended)
                {
                    bool ended = child.Advance(_elapsed);
                    // A Tick handler may stop or restart this storyboard.
                    if (!IsEnabled || run != _run)
                    {
                        return;
                    }
                    child.Ended = ended;
                }
                allEnded &= child.Ended;
            }
            if (allEnded)
            {
                IsEnabled = false;
                Completed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
