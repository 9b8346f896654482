/*
 * Lets the player drag a flashlight texture by touch and reports whether a coin lies in its light
 * square. OnPointerManipulation works in two modes switched by IsFlashOnFocus. While unfocused it
 * looks for a Down or Move pointer inside the texture and records the grab offset. While focused
 * it follows only the recorded pointer id until that pointer lifts. Init must supply the scale
 * before dragging, because pointer positions are divided by it. A grab runs the hint action and
 * cancels any StartMoveFlash glide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Animations.EasingFunction;
using Assets.FenvilorLib.Unity3D.Input;
using Assets.FenvilorLib.Unity3D.Layout;
using Assets.FenvilorLib.Unity3D.NGUI.Input;
using NGUI.Scripts.UI;
using UnityEngine;

namespace letters.Scripts.Pages.ShipWreck
{
    public class FlashController : MonoBehaviour
    {
        public PointerManipulationReporter PointerManipulationReporter;
        public GameObject FlashLight;
        public UITexture View;
        public bool IsFlashOnFocus;

        private int _indexOfActiveTouch;
        private float _scaleCoeff;
        private Vector2 _dragAndDropDelta;
        private Storyboard _flashAnimation;
        private Action _hintAction;
        public bool ManipulateEnable;

        private void OnEnable()
        {
            ManipulateEnable = true;
            PointerManipulationReporter.Manipulated += OnPointerManipulation;
            // Each enable puts the flash back at its starting local spot.
            View.transform.localPosition = new Vector3(-1400, -600);
        }

        private void OnDisable()
        {
            PointerManipulationReporter.Manipulated -= OnPointerManipulation;
            Utilities.DestroyAnimations(_flashAnimation);
        }

        public void Init(float scaleCoef, Action hintAction)
        {
            _scaleCoeff = scaleCoef;
            _hintAction = hintAction;
        }

        private void OnPointerManipulation(object sender, List<Pointer> pointers)
        {
            // Up pointers are left out of the grab search. The focused branch reads the full list
            // so it can see the lift.
            var pointersList = pointers.Where(p => p.Action == PointerActionEnum.Down || p.Action == PointerActionEnum.Move);

            if (!IsFlashOnFocus)
            {
                foreach (var pointer in pointersList)
                {
                    var currentPosition = GetScaledCentredPosition(pointer);
                    // The last pointer examined is tracked even on a miss; a hit sets focus and
                    // the grab offset and ends the loop, so its pointer stays tracked.
                    _indexOfActiveTouch = pointer.Id;
                    if (IsNearly(currentPosition) && ManipulateEnable)
                    {
                        if (_hintAction != null)
                        {
                            _hintAction();
                            if (_flashAnimation != null)
                            {
                                Utilities.DestroyAnimations(_flashAnimation);
                            }
                        }

                        IsFlashOnFocus = true;
                        _indexOfActiveTouch = pointer.Id;
                        _dragAndDropDelta = (Vector2) View.transform.localPosition - currentPosition;
                        break;
                    }
                }
                return;
            }

            // If the tracked pointer is not in this report, the flash stays where it is.
            var currentPointer = pointers.FirstOrDefault(p => p.Id == _indexOfActiveTouch);
            if (currentPointer == null)
            {
                return;
            }

            if (currentPointer.Action == PointerActionEnum.Up)
            {
                IsFlashOnFocus = false;
                return;
            }

            // Adding the offset keeps the grab point under the finger. Flash at (0, 0) grabbed at
            // (30, -20) gives a delta of (-30, 20), so a finger at (130, -20) puts the flash at
            // (100, 0).
            MoveTo(GetScaledCentredPosition(currentPointer) + _dragAndDropDelta, _scaleCoeff);
        }

        private bool IsNearly(Vector2 position)
        {
            var flash = View.transform.localPosition;
            var heightOver2 = View.height * 0.5f;
            var widthOver2 = View.width * 0.5f;
            var minX = flash.x - widthOver2;
            var minY = flash.y - heightOver2;
            var maxX = flash.x + widthOver2;
            var maxY = flash.y + heightOver2;

            // The same half-open box test as Coin.IsNearly, applied to the flash texture's bounds.
            return (minX < position.x
                && minY < position.y
                && position.x <= maxX
                && position.y <= maxY);
        }

        private void MoveTo(Vector2 newPosition, float scaleCoeff)
        {
            // The same on-screen clamp as Coin.MoveTo, using the flash texture's size.
            var screen = Stretch.ScreenSize/scaleCoeff;
            var position = newPosition;
            var leftX = (screen.x - View.width)*0.5f;
            var bottomY = (screen.y - View.height)*0.5f;

            if (position.x < -leftX)
            {
                position.x = -leftX;
            }

            if (position.y < -bottomY)
            {
                position.y = -bottomY;
            }

            if (position.x > leftX)
            {
                position.x = leftX;
            }

            if (position.y > bottomY)
            {
                position.y = bottomY;
            }

            View.transform.localPosition = position;
        }

        private Vector2 GetScaledCentredPosition(Pointer pointer)
        {
            // Moves the origin to the screen centre and divides by the scale. With a 2048x1536
            // screen and scale 2, pointer (2048, 1536) maps to (512, 384).
            return ((Vector2) pointer.Position - Stretch.ScreenSize*0.5f)/_scaleCoeff;
        }

        public void StartMoveFlash(Action callback)
        {
            // Animates world position, unlike the local positions used elsewhere. From is the
            // position at call time. Each call adds a new Storyboard and overwrites the stored
            // reference.
            _flashAnimation = gameObject.AddComponent<Storyboard>();

            var animation = new Vector3Animation
            {   
                RepeatForever = false,
                AutoReverse = false,
                Duration = TimeSpan.FromMilliseconds(2000),
                From = View.transform.position,
                To = Vector3.zero,
                EasingFunction = new Linear {EasingMode = EasingMode.EaseOut},
            };
            _flashAnimation.Children.Add(animation);
            _flashAnimation.Completed += (sender, args) =>
            {
                if (callback != null)
                {
                    callback();
                }
            };

            animation.Tick += value => { View.transform.position = (Vector3) value; };

            this._flashAnimation.Begin();
        }

        public bool CheckLightArea(Transform coin)
        {
            // A coin is lit when both axis gaps from FlashLight are under 330; a gap of 330 is
            // outside.
            return Mathf.Abs(coin.localPosition.x - FlashLight.transform.localPosition.x) < 330 &&
                 Mathf.Abs(coin.localPosition.y - FlashLight.transform.localPosition.y) < 330;
        }
    }
}
