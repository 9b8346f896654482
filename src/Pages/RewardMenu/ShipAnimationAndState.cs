/*
 * Places a reward-menu ship built from Prefab. ShipShow sets it at EndPosition at once, while
 * ShipSwims moves it from StartPosition to EndPosition over five seconds with animated water,
 * plays the pier and parked voice-overs, and reports their total length through OnShipMove.
 * ShipDestroy stops the movement and removes the ship.
 */
using System;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Application;
using TimeSpan = System.TimeSpan;
using UnityEngine;
using Object = UnityEngine.Object;
using EasingFunction = Assets.FenvilorLib.Unity3D.Animations.EasingFunction;

namespace letters.Scripts.Pages.RewardMenu
{
    public class ShipAnimationAndState : MonoBehaviour
    {
        #region InspectorFields
        public Vector3 StartPosition;
        public Vector3 EndPosition;
        public GameObject Prefab;
        public string SoundParked;
        public string SoundPier;
        #endregion

        /// <summary>
        /// Receives the combined voice-over length in whole seconds when the ship starts moving.
        /// </summary>
        public Action<double> OnShipMove;

        #region Fields
        private Storyboard _shipAnimation;
        private GameObject _ship;
        #endregion

        #region Methods
        public void ShipShow()
        {
            CreateShip();
            // Overrides the start position set by CreateShip, so the ship appears already parked.
            gameObject.transform.localPosition = EndPosition;
        }

        public void ShipDestroy()
        {
            if (_shipAnimation != null)
            {
                _shipAnimation.Stop();
                Destroy(_shipAnimation);
            }
            if (_ship != null)
            {
                Destroy(_ship.gameObject);
            }
        }

        public void ShipSwims()
        {
            CreateShip();
            ShipAnimation();
        }

        /// <summary>
        /// Instantiates the prefab under this object with the prefab's scale at zero offset, moves
        /// the holder to StartPosition and sets the water still.
        /// </summary>
        private void CreateShip()
        {
            if (Prefab == null)
            {
                return;
            }

            _ship = Instantiate(Prefab);
            if (_ship == null)
            {
                return;
            }

            _ship.transform.parent = transform;
            _ship.transform.localScale = Prefab.transform.localScale;
            _ship.transform.localPosition = Vector3.zero;
            gameObject.transform.localPosition = StartPosition;

            var waterAnimation = _ship.GetComponent<BoatWaterAnimation>();
            if (waterAnimation != null)
            {
                waterAnimation.WaterStand();
            }
        }

        private void ShipAnimation()
        {
            var water = _ship.GetComponent<BoatWaterAnimation>();

            if (water != null)
            {
                water.Init();
            }

            Utilities.DestroyAnimations(_shipAnimation);
            gameObject.transform.localPosition = StartPosition;

            var sound = "Acts/RewardsMenu/";
            var soundPier = sound + SoundPier;
            var soundParked = sound + SoundParked;

            Func<string, TimeSpan> getAudioDuration = ((Application)EntryPointBase.Current).AppMediaPlayer.GetSoundDuration;
            // Each clip length is rounded up separately: 2.3 s and 1.1 s give 3 + 2 = 5 seconds.
            var durationPier = Math.Ceiling(getAudioDuration(soundPier).TotalSeconds);
            var durationParked = Math.Ceiling(getAudioDuration(soundParked).TotalSeconds);
            var durationAllSounds = durationPier + durationParked;
            PlayPierVoiceOvers((int)durationAllSounds, soundPier, soundParked);

            _shipAnimation = gameObject.AddComponent<Storyboard>();
            var da = new Vector3Animation
            {
                RepeatForever = false,
                AutoReverse = false,
                Duration = TimeSpan.FromMilliseconds(5000),
                From = StartPosition,
                To = EndPosition,
                EasingFunction = new EasingFunction.Linear { EasingMode = EasingFunction.EasingMode.EaseOut }
            };

            _shipAnimation.Children.Add(da);
            da.Tick += delegate(object value)
            {
                gameObject.transform.localPosition = (Vector3)value;
            };

            // Once the ship arrives, the water stops cycling and shows its still sprite.
            _shipAnimation.Completed += delegate(object sender, EventArgs args)
            {
                if (water == null)
                {
                    return;
                }
                water.WaterStand(); 
            };

            _shipAnimation.Begin();
        }

        private void PlayPierVoiceOvers(int soundsDuration, string soundPier, string soundParked)
        {
            ((Application)EntryPointBase.Current).AppMediaPlayer.PlaySoundsLine(new[] { soundPier, soundParked });

            if (OnShipMove != null)
            { 
                OnShipMove(soundsDuration);
            }
        }
        #endregion
    }
}
