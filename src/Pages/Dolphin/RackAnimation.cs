/*
 * Loops three frames of the rack reflection and the front and back water sprites every 500 ms
 * while the component is enabled, restarts at frame 1 on each enable and destroys its timer on
 * disable.
 */
using System;
using Assets.FenvilorLib.Unity3D.Timer;
using UnityEngine;

namespace letters.Scripts.Pages.Dolphin
{
    public class RackAnimation : MonoBehaviour 
    {
        public NGUI.Scripts.UI.UISprite Reflection;

        public NGUI.Scripts.UI.UISprite Behind;

        public NGUI.Scripts.UI.UISprite Front;

        private DispatcherTimer _animationTimer;

        private const double Duration = 500;

        private const int AmountSprites = 3;

        private int _animationIndex;

        private void OnEnable()
        {
            _animationIndex = 1;
            SetTexture();
            StartAnimation();
        }

        private void OnDisable()
        {
            if (_animationTimer != null)
                Destroy(_animationTimer);

            _animationTimer = null;
        }

        /// <summary>
        /// Any previous timer is destroyed first so a single loop drives the sprites.
        /// </summary>
        private void StartAnimation()
        {
            if (_animationTimer != null)
                Destroy(_animationTimer);

            _animationTimer = gameObject.AddComponent<DispatcherTimer>();
            _animationTimer.IsLooped = true;
            _animationTimer.Interval = TimeSpan.FromMilliseconds(Duration);
            _animationTimer.Tick += (sender, args) =>
            {
                SetTexture();
            };
            _animationTimer.Begin();
        }

        /// <summary>
        /// The three sprites always show the same frame number, which then advances and wraps from
        /// 3 back to 1.
        /// </summary>
        private void SetTexture()
        {
            Reflection.spriteName = "cut_rack_reflection_" + _animationIndex;
            Behind.spriteName = "cut_rack_water_behind_" + _animationIndex;
            Front.spriteName = "cut_rack_water_front_" + _animationIndex;

            _animationIndex++;

            if (_animationIndex > AmountSprites)
                _animationIndex = 1;
        }
    }
}
