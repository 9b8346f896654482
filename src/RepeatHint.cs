/*
 * Repeats a hint through a DispatcherTimer added to the given GameObject. The first tick comes
 * after the first interval, and each later tick after the regular interval plus the duration the
 * callback returns. Start and StartWithFirstInterval reset the count, while Stop only halts the
 * timer.
 */
using System;
using Assets.FenvilorLib.Unity3D.Timer;
using UnityEngine;

namespace letters.Scripts
{
    public class RepeatHint
    {
        private readonly TimeSpan _firstInterval;
        private readonly TimeSpan _regularInterval;
        private readonly Func<TimeSpan> _actionWithLength;
        private readonly DispatcherTimer _dt;

        private readonly int _maxRepeatCount;

        private int _currentRepeatCount;

        public RepeatHint(GameObject parentGo, 
            TimeSpan firstInterval, 
            TimeSpan regularInterval, 
            int maxRepeatCount,
            Func<TimeSpan> actionWithLength)
        {
            _firstInterval = firstInterval;
            _regularInterval = regularInterval;
            _maxRepeatCount = maxRepeatCount;
            _actionWithLength = actionWithLength;

            _dt = parentGo.AddComponent<DispatcherTimer>();

            _dt.Interval = firstInterval;
            _dt.DestroyOnDisable = true;
            _dt.StopOnDisable = true;
            // Example with maxRepeatCount 2, a regular interval of 4 s and a hint lasting 3 s:
            // ticks one and two run the hint and set the next wait to 7 s. Tick three raises the
            // count to 3, which is above 2, so the timer stops without running the hint.
            _dt.Tick += (sender, args) =>
            {
                _currentRepeatCount++;

                if (_currentRepeatCount > _maxRepeatCount)
                {
                    _dt.Stop();
                    _dt.IsLooped = false;
                    return;
                }

                _dt.Interval = _regularInterval + _actionWithLength();

                _dt.Stop();
                _dt.Begin();

                _dt.IsLooped = true;
            };
        }

        public void Start()
        {
            StartWithFirstInterval(_firstInterval);
        }

        public void StartWithFirstInterval(TimeSpan firstInterval)
        {
            _dt.Interval = firstInterval;
            _currentRepeatCount = 0;
            _dt.Begin();
        }

        public void Stop()
        {
            _dt.Stop();
        }

        public DispatcherTimer Timer
        {
            get { return _dt; }
        }
    }
}
