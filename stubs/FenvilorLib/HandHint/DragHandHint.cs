// Replacement of the maker's framework: DragHandHint, a hand that presses an object, drags it to a point and releases it.
using System;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.HandHint.Drag
{
    public class DragHandHint : MonoBehaviour
    {
        private Vector3 _from;
        private Vector3 _to;
        private float _dragSeconds;
        private float _pauseSeconds;
        private Transform _object;
        private bool _local;
        private bool _returnBack;
        private float _time;
        private bool _playing;
        private bool _pressed;
        private bool _released;

        // Raised when the hand presses the object and when it releases it.
        public Action Onpressed { get; set; }

        public Action Unpressed { get; set; }

        // Positions are the object's local ones if local, else world ones. Timeline of Play: the hand rests on the
        // object at from for pause, presses, drags it to to over duration, releases, rests for pause, and hides;
        // with returnBack the object is then put back at from.
        public void Init(Vector3 from, Vector3 to, TimeSpan duration, Transform objectToMove, bool local,
            TimeSpan pause = default(TimeSpan), bool returnBack = false)
        {
            _from = from;
            _to = to;
            _dragSeconds = (float)duration.TotalSeconds;
            _object = objectToMove;
            _local = local;
            _pauseSeconds = (float)pause.TotalSeconds;
            _returnBack = returnBack;
        }

        public void Play()
        {
            _time = 0;
            _playing = true;
            _pressed = _released = false;
            gameObject.SetActive(true);
            Place(_from);
        }

        // Ends the hint at once, leaving the object where it is.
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
            if (!_pressed && _time >= _pauseSeconds)
            {
                _pressed = true;
                Onpressed?.Invoke();
            }
            float drag = _time - _pauseSeconds;
            if (!_playing || drag < 0)
            {
                return;
            }
            if (!_released)
            {
                Place(Vector3.Lerp(_from, _to, _dragSeconds > 0 ? drag / _dragSeconds : 1));
                if (drag >= _dragSeconds)
                {
                    _released = true;
                    Unpressed?.Invoke();
                }
            }
            if (_playing && drag >= _dragSeconds + _pauseSeconds)
            {
                if (_returnBack)
                {
                    Place(_from);
                }
                Stop();
            }
        }

        private void Place(Vector3 position)
        {
            if (_local)
            {
                _object.localPosition = position;
            }
            else
            {
                _object.position = position;
            }
            transform.position = _object.position;
        }
    }
}
