// Replacement of the maker's framework: TapHandHint, a hand that moves to a target, taps it and hides.
using System;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.HandHint.Tap
{
    public class TapHandHint : MonoBehaviour
    {
        private const float TapSeconds = 1f;
        private Vector3 _from;
        private Vector3 _to;
        private float _moveSeconds;
        private bool _local;
        private float _time;
        private bool _playing;

        // A world position: the next Play taps there without moving.
        public Vector3 TargetPosition
        {
            set
            {
                _from = _to = value;
                _moveSeconds = 0;
                _local = false;
            }
        }

        // The next Play moves the hand from one point to the other over duration, then taps.
        public void Init(Vector3 from, Vector3 to, TimeSpan duration, bool local)
        {
            _from = from;
            _to = to;
            _moveSeconds = (float)duration.TotalSeconds;
            _local = local;
        }

        public void Play()
        {
            _time = 0;
            _playing = true;
            gameObject.SetActive(true);
            Place(_from);
        }

        public void Stop()
        {
            _playing = false;
            gameObject.SetActive(false);
        }

        private void Update()
        {
            if (!_playing)
            {
                return;
            }
            _time += Time.deltaTime;
            Place(Vector3.Lerp(_from, _to, _moveSeconds > 0 ? _time / _moveSeconds : 1));
            if (_time >= _moveSeconds + TapSeconds)
            {
                Stop();
            }
        }

        private void Place(Vector3 position)
        {
            if (_local)
            {
                transform.localPosition = position;
            }
            else
            {
                transform.position = position;
            }
        }
    }
}
