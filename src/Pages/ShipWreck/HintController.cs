/*
 * Drives the drag-hand hints. It moves the flash to a coin and calls OnFlashHintComplete on a
 * timer set to the same one-second duration. It shows a coin-to-slot demonstration after a
 * three-second wait, and a coin-to-trunk demonstration at once. HintStopped makes StopHint run
 * once and blocks a pending slot demonstration. StopHint returns the demonstrated coin to its
 * StartPosition and resting depth. OnDisable stops the hint, then clears the flag so hints work
 * after the next enable.
 */
using System;
using Assets.FenvilorLib.Unity3D.HandHint.Drag;
using Assets.FenvilorLib.Unity3D.Timer;
using UnityEngine;

namespace letters.Scripts.Pages.ShipWreck
{
    public class HintController : MonoBehaviour
    {
        public DragHandHint DragHint;
        public Action OnFlashHintComplete;
        private Coin _hintCoin;
        public bool HintStopped;
        private readonly TimeSpan _flashToCoinMoveDuration = TimeSpan.FromSeconds(1);

        void OnDisable()
        {
            StopHint();
            HintStopped = false;
        }

        public void StopHint()
        {
            // A repeat call returns here, so the coin is not reset twice.
            if (HintStopped)
            {
                return;
            }
            HintStopped = true;
            DragHint.Onpressed = null;
            DragHint.Unpressed = null;
            ResetCoinHint();
            DragHint.Stop();
        }

        public void MoveFlashToCoin(Vector2 from, Vector2 to, Transform objectToMove)
        {
            DragHint.Init(from, to, _flashToCoinMoveDuration, objectToMove, false);
            DragHint.Play();
            
            // The interval matches the hand's move duration, so the callback comes as the flash
            // reaches the coin.
            var timer = gameObject.AddComponent<DispatcherTimer>();
            timer.Interval = _flashToCoinMoveDuration;
            timer.DestroyOnDisable = true;
            timer.StopOnDisable = true;

            timer.Tick += (sender, args) =>
            {
                if (OnFlashHintComplete != null)
                {
                    OnFlashHintComplete();
                }
            };
            timer.Begin();
        }

        public void StartMoveCoinToSlotHint(Vector2 from, Vector2 to, Coin objectToMove, Action onPress, Action onUnpress)
        {
            _hintCoin = objectToMove;
            var timer = gameObject.AddComponent<DispatcherTimer>();
            timer.Interval = TimeSpan.FromSeconds(3);
            timer.DestroyOnDisable = true;
            timer.StopOnDisable = true;

            timer.Tick += (sender, args) =>
            {
                // A StopHint during the three-second wait cancels the demonstration.
                if (HintStopped)
                {
                    return;
                }

                // _hintCoin is read when the tick runs, not when the timer was set up.
                DragHint.Init(from, to, TimeSpan.FromSeconds(1), _hintCoin.transform, true, TimeSpan.FromSeconds(0.5), true);
                DragHint.Play();
                DragHint.Onpressed = onPress;
                DragHint.Unpressed = onUnpress;
            };

            timer.Begin();
        }

        private void ResetCoinHint()
        {
            if (_hintCoin == null)
            {
                return;
            }

            _hintCoin.transform.localPosition = _hintCoin.StartPosition;
            _hintCoin.Down();
            _hintCoin = null;
        }

        public void MoveCoinToTrunk(Vector2 from, Vector2 to, Coin objectToMove, Action onPress, Action onUnpress)
        {
            // Clears the flag so a later StopHint again resets this coin and stops the hand.
            HintStopped = false;
            _hintCoin = objectToMove;
            DragHint.Init(from, to, TimeSpan.FromSeconds(2), _hintCoin.transform, true, TimeSpan.FromSeconds(1), true);
            DragHint.transform.localScale = Vector3.one;
            DragHint.Play();
            DragHint.Onpressed = onPress;
            DragHint.Unpressed = onUnpress;
        }
    }
}
