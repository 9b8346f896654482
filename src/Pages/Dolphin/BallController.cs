/*
 * Animates a tapped ball along a path of steps, where each step is a BallElements entry that
 * tweens position and rotation and may play a sound and a water-splash sprite loop. Init picks the
 * correct or incorrect path and starts NextStep. Each Storyboard completion calls NextStep again
 * until the path runs out, and then the ball is reparented back and OnNewTask fires after a delay.
 * Once OnBallReadyAction is set, steps from index 2 on invoke it and keep only their timing
 * without moving the ball. The splash runs on its own looping timer, which Stop and OnDisable tear
 * down together with the running storyboard.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Timer;
using NGUI.Scripts.UI;
using UnityEngine;

namespace letters.Scripts.Pages.Dolphin
{
    public class BallController : MonoBehaviour
    {
        public List<Ball> Balls;

        public List<BallElements> BallPositions;

        public List<BallElements> BallPositionsIncorrect;

        public Action OnNewTask;

        public Action OnBallReadyAction;

        private UISprite _waterBall;

        private GameObject _goShift;

        private GameObject _goRotate;

        private Storyboard _storyboard;

        private DispatcherTimer _timerAnimationWaterBall;

        private int _indexStep;

        private int _indexAnimationWaterBall;

        private const int DurationWaterBall = 200;

        private const int AmountSpritesWaterBall = 5;

        /// <summary>
        /// Path chosen by Init, which NextStep walks with _indexStep; a null or empty list ends the
        /// sequence at once.
        /// </summary>
        private List<BallElements> _ballPosition;

        /// <summary>
        /// One step of a path: the ball goes from wherever it is to EndPosition (y lowered by 20 in
        /// Move) over Duration milliseconds while rotating from StartAngle to EndAngle. Up picks
        /// ease-out for the vertical tween instead of ease-in.
        /// </summary>
        [Serializable]
        public struct BallElements
        {
            public Vector3 EndPosition;

            public float StartAngle;

            public float EndAngle;

            public float Duration;

            public bool Up;

            public bool WaterAnimation;

            public string SoundEffect;
        }

        /// <summary>
        /// Parent of the shift object at Init, restored when the path finishes because
        /// OnBallReadyAction may have moved the ball under another transform.
        /// </summary>
        private Transform _cachedParent;

        private void OnDisable()
        {
            Stop();
        }

        /// <summary>
        /// Starts a path for ball from its current local position. The step index resets to 0, so
        /// calling again mid-path restarts from the first step, and Move replaces the running
        /// storyboard.
        /// </summary>
        public void Init(Ball ball, bool correct)
        {
            _waterBall = ball.Water;
            _indexStep = 0;
            _goShift = ball.ObjShift;
            _goRotate = ball.ObjRotate;
            _cachedParent = _goShift.transform.parent;
            _ballPosition = correct ? BallPositions : BallPositionsIncorrect;
            NextStep();
        }

        /// <summary>
        /// Returns the transform of the first ball whose label text equals letter; the lookup
        /// expects such a ball to exist.
        /// </summary>
        public Transform GetCorrectBallTransform(string letter)
        {
            return Balls.Find(a => a.Label.text == letter).transform;
        }

        /// <summary>
        /// Restarts the splash at frame 1 and shows that frame at once, then lets the timer advance
        /// it.
        /// </summary>
        private void InitWater()
        {
            _indexAnimationWaterBall = 1;
            SetSpritesWaterBall();
            AnimationWaterBall();
        }

        private void Stop()
        {
            StopWaterBall();
            Utilities.DestroyAnimations(_storyboard);
        }

        /// <summary>
        /// Tweens x, y and rotation in parallel under one new Storyboard and destroys the previous
        /// one first, so only one step animates at a time. With phantomMoving the tick handlers
        /// change nothing and the start position is not applied, yet the storyboard still runs for
        /// trick.Duration, so its Completed event keeps the step timing.
        /// </summary>
        private void Move(Vector3 startPosition, BallElements trick, bool phantomMoving)
        {
            Utilities.DestroyAnimations(_storyboard);
            _storyboard = gameObject.AddComponent<Storyboard>();
            var ball = _goShift.transform;
            if (!phantomMoving)
                ball.localPosition = startPosition;

            var animationX = new DoubleAnimation
            {
                RepeatForever = false,
                AutoReverse = false,
                Duration = TimeSpan.FromMilliseconds(trick.Duration),
                From = startPosition.x,
                To = trick.EndPosition.x,
                EasingFunction = new Assets.FenvilorLib.Unity3D.Animations.EasingFunction.Linear
                {
                    EasingMode = Assets.FenvilorLib.Unity3D.Animations.EasingFunction.EasingMode.EaseOut
                }
            };
            animationX.Tick += delegate(object value)
            {
                
                if (!phantomMoving)
                    ball.localPosition = new Vector3((float)value, ball.localPosition.y, 0);
            };

            var animationTypeEasing = trick.Up ? Assets.FenvilorLib.Unity3D.Animations.EasingFunction.EasingMode.EaseOut : Assets.FenvilorLib.Unity3D.Animations.EasingFunction.EasingMode.EaseIn;
            // The target y is always 20 units below the configured value; for example an
            // EndPosition.y of 100 animates to 80.
            const float modifyY = -20;
            var endY = trick.EndPosition.y + modifyY;
            var animationYDrop = new DoubleAnimation
            {
                RepeatForever = false,
                AutoReverse = false,
                Duration = TimeSpan.FromMilliseconds(trick.Duration),
                From = startPosition.y,
                To = endY,
                EasingFunction = new Assets.FenvilorLib.Unity3D.Animations.EasingFunction.CubicEase
                {
                    EasingMode = animationTypeEasing
                }
            };
            animationYDrop.Tick += delegate(object value)
            {
                if (!phantomMoving)
                    ball.localPosition = new Vector3(ball.localPosition.x, (float)value, 0);
            };

            // Applied in both modes, since only the tick handlers check phantomMoving.
            _goRotate.transform.localEulerAngles =new Vector3(0, 0, trick.StartAngle);
            var animationRotation = new DoubleAnimation
            {
                RepeatForever = false,
                AutoReverse = false,
                Duration = TimeSpan.FromMilliseconds(trick.Duration),
                From = trick.StartAngle,
                To = trick.EndAngle,
                EasingFunction = new Assets.FenvilorLib.Unity3D.Animations.EasingFunction.Linear
                {
                    EasingMode = Assets.FenvilorLib.Unity3D.Animations.EasingFunction.EasingMode.EaseInOut
                }
            };
            animationRotation.Tick += delegate(object value)
            {
                if (!phantomMoving)
                    _goRotate.transform.localEulerAngles = new Vector3(0, 0, (float)value);
            };

            _storyboard.Children.Add(animationX);
            _storyboard.Children.Add(animationYDrop);
            _storyboard.Children.Add(animationRotation);

            // Chains the path: each finished step immediately starts the next one through
            // NextStep.
            _storyboard.Completed += (sender, args) =>
            {
                NextStep();
            };
            _storyboard.Begin();
        }
        
        /// <summary>
        /// Runs the step at _indexStep or ends the path. The end branch stops animations. Only if
        /// OnNewTask is set does it also restore the ball's parent, clear OnBallReadyAction and
        /// schedule OnNewTask 1.5 s later.
        /// </summary>
        private void NextStep()
        {
            if (_ballPosition == null || (_ballPosition.Count == 0) || (_indexStep >= _ballPosition.Count))
            {
                Stop();
                if (OnNewTask != null)
                {
                    _goShift.transform.parent = _cachedParent;
                    OnBallReadyAction = null;
                    
                    StartCoroutine(DelayedAction(1.5f, OnNewTask));
                }

                return;
            }

            var startPosition = _goShift.transform.localPosition;
            var trick = _ballPosition[_indexStep];
            // Phantom mode starts at the third step and only when a ready action is set, and the
            // action runs before every such step. Example: a five-step path with an action set
            // moves visibly for steps 0 and 1 and runs steps 2 to 4 as timing only.
            var phantomMoving = _indexStep > 1 && OnBallReadyAction != null;
            if (phantomMoving)
                OnBallReadyAction.Invoke();
            Move(startPosition, trick, phantomMoving);

            // Эффекты
            var soundEffect = trick.SoundEffect;
            if (!string.IsNullOrEmpty(soundEffect))
            {
                // Outside baby mode every sound plays; in baby mode, sounds whose name contains
                // "ball_throw" are skipped.
                if ((!((Application)EntryPointBase.Current).AppOptions.IsBabyMode) || (!soundEffect.Contains("ball_throw") && ((Application)EntryPointBase.Current).AppOptions.IsBabyMode))
                    ((Application)EntryPointBase.Current).AppMediaPlayer.PlaySound(soundEffect);
            }

            // Брызги
            if (trick.WaterAnimation)
            {
                _waterBall.gameObject.SetActive(true);
                InitWater();
            }
            else
            {
                StopWaterBall();
                _waterBall.gameObject.SetActive(false);
            }

            // Advanced after Move has started the storyboard, so the Completed callback reads the
            // following entry.
            _indexStep++;
        }

        /// <summary>
        /// Waits delay seconds of scaled game time, then calls action; it ends with the component's
        /// coroutines.
        /// </summary>
        private static IEnumerator DelayedAction(float delay, Action action)
        {
            yield return new WaitForSeconds(delay);
            action();
        }
        
        /// <summary>
        /// Replaces any existing splash timer with a looping one that calls SetSpritesWaterBall
        /// every 200 ms.
        /// </summary>
        private void AnimationWaterBall()
        {
            if (_timerAnimationWaterBall != null)
                Destroy(_timerAnimationWaterBall);

            _timerAnimationWaterBall = gameObject.AddComponent<DispatcherTimer>();
            _timerAnimationWaterBall.IsLooped = true;
            _timerAnimationWaterBall.Interval = TimeSpan.FromMilliseconds(DurationWaterBall);
            _timerAnimationWaterBall.Tick += (sender, args) =>
            {
                SetSpritesWaterBall();
            };
            _timerAnimationWaterBall.Begin();
        }

        /// <summary>
        /// Shows frame _indexAnimationWaterBall and advances it, wrapping after
        /// AmountSpritesWaterBall, so frames run 1,2,3,4,5,1,...
        /// </summary>
        private void SetSpritesWaterBall()
        {
            _waterBall.spriteName = "cut_ball_water_" + _indexAnimationWaterBall;
            _indexAnimationWaterBall++;

            if (_indexAnimationWaterBall > AmountSpritesWaterBall)
                _indexAnimationWaterBall = 1;
        }

        /// <summary>
        /// Skips a missing timer or sprite, so it can run before Init and more than once.
        /// </summary>
        private void StopWaterBall()
        {
            if (_timerAnimationWaterBall != null)
            {
                _timerAnimationWaterBall.Stop();
                Destroy(_timerAnimationWaterBall);
                _timerAnimationWaterBall = null;
            }

            if (_waterBall != null)
            {
                _waterBall.gameObject.SetActive(false);
            }
        }
    }
}
