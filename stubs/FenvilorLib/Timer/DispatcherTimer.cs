// Replacement of the maker's framework: DispatcherTimer, a component raising Tick after Interval of game time.
using System;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Timer
{
    public class DispatcherTimer : MonoBehaviour
    {
        private bool _running;
        private double _elapsed;

        public TimeSpan Interval { get; set; }

        // One shot unless looped; a change applies from the next period.
        public bool IsLooped { get; set; }

        public bool DestroyOnDisable { get; set; }

        public bool StopOnDisable { get; set; }

        public event EventHandler Tick;

        // Starts the countdown from zero, also on a running or stopped timer.
        public void Begin()
        {
            _elapsed = 0;
            _running = true;
        }

        public void Stop()
        {
            _running = false;
        }

        // Counts only while the object is active, as Unity's Update does.
        private void Update()
        {
            if (!_running)
            {
                return;
            }
            _elapsed += Time.deltaTime;
            if (_elapsed < Interval.TotalSeconds)
            {
                return;
            }
            // State first: the handler may change Interval, Stop, Begin or destroy the timer.
            _elapsed = Math.Max(0, _elapsed - Interval.TotalSeconds);
            _running = IsLooped;
            Tick?.Invoke(this, EventArgs.Empty);
        }

        private void OnDisable()
        {
            if (StopOnDisable)
            {
                Stop();
            }
            if (DestroyOnDisable)
            {
                Destroy(this);
            }
        }
    }
}
