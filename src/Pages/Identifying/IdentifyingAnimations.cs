/*
 * Drives the zoom, shift and swim motion of the letter containers, and places the cat and a cut
 * shell image on the page. Init resets the zoom and picks a starting shell. ContainerAnimation
 * runs a zoom storyboard and a shift storyboard together on ContainerZoom. When a zoom back to
 * scale 1 ends, the zoom's completion plays a sound and starts LettersSwim, which slides
 * ContainerElement off by one screen width and then runs the callback held in _completeAction.
 * LoadCat mirrors the cat and shell by wordDirection and alternates shell images every two calls,
 * and UnloadResources frees the shell texture and all three storyboards.
 */
using System;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Animations.EasingFunction;
using Assets.FenvilorLib.Unity3D.Application;
using letters.Spine.Unity;
using NGUI.Scripts.UI;
using UnityEngine;
using Random = UnityEngine.Random;
using EasingFunction = Assets.FenvilorLib.Unity3D.Animations.EasingFunction;

namespace letters.Scripts.Pages.Identifying
{
    public class IdentifyingAnimations : MonoBehaviour
    {
        public GameObject ContainerZoom;
        public GameObject ContainerLetters;
        public GameObject ContainerElement;
        public SkeletonAnimation Cat;
        public GameObject ContainerCat;
        public UITexture CutShellPrefab;
        /// <summary>
        /// Callback run when a swim ends. It is read at completion time, so clearing it in
        /// OnDisable drops a pending call, and a zoom-out started by ContainerAnimation reuses
        /// whatever value is stored here.
        /// </summary>
        private Action _completeAction;
        private Storyboard _containerZoomAnimation, _containerShiftAnimation;
        private readonly TimeSpan _durationAnimationContainer = TimeSpan.FromMilliseconds(1500);
        private readonly TimeSpan _durationAnimationSwim = TimeSpan.FromMilliseconds(2200);
        private Storyboard _animationSwim;
        /// <summary>
        /// Counts LoadCat calls made with the current ShellImage; once it reaches 2, the next call
        /// switches images.
        /// </summary>
        private int _indexShell;
        private UITexture _cutShell;
        private const string ShellPath = "Images/Identifying/cut_shell_";
        public int ShellImage { get; set; }
        public bool AnimationLettersCompleted { get; set; }

        private void OnDisable()
        {
            // Puts the cat at a fixed position away from the ones LoadCat sets, and drops the
            // callback so a swim that ends later does nothing.
            Cat.transform.localPosition = new Vector2(2000, -15);
           _completeAction = null;
        }

        public void Init()
        {
            _indexShell = 0;
            // Unity's integer Random.Range excludes the upper bound, so this yields 1 or 2.
            ShellImage = Random.Range(1, 3);
            ResetZoom();
        }

        public void ContainerAnimation(bool zoomAndShift, string question, int wordDirection, Action completeAction = null)
        {
            var startScale = ContainerZoom.transform.localScale;
            var endScale = Vector3.one * 2;
            var startShift = ContainerZoom.transform.localPosition;
            // The target offset negates the letters' position and scales it by the element scale
            // and by 2, the end scale. For example, letters at (100, 50) with element scale 0.5
            // give (-100, -50).
            var endShift = -ContainerLetters.transform.localPosition * ContainerElement.transform.localScale.x * 2;
            if (!zoomAndShift)
            {
                startScale = ContainerZoom.transform.localScale;
                endScale = Vector3.one;
                startShift = ContainerZoom.transform.localPosition;
                endShift = -Vector3.zero; 
            }
            
            // The callback fires here only when zooming in, and it runs at once rather than after
            // the animation; on a zoom-out it is neither called nor stored.
            if (startScale.x < endScale.x && completeAction != null)
                completeAction();

            ContainerZoomAnimation(zoomAndShift, startScale, endScale, wordDirection);
            ContainerShiftAnimation(startShift, endShift);
        }

        public void LettersSwim(int wordDirection, Action completeAction = null)
        {
            _completeAction = completeAction;
            Utilities.DestroyAnimations(_animationSwim);
            var from = ContainerElement.transform.localPosition;
            // Moves left for a positive wordDirection: with wordDirection 1 and a 1920-pixel-wide
            // screen, x 0 ends at -1920.
            var to = ContainerElement.transform.localPosition - new Vector3(wordDirection * Screen.width, 0);
            _animationSwim = gameObject.AddComponent<Storyboard>();

            var animation = new Vector3Animation
            {
                RepeatForever = false,
                AutoReverse = false,
                Duration = _durationAnimationSwim,
                From = from,
                To = to,
                EasingFunction = new Linear()
            };
            animation.Tick += value =>
            {
                ContainerElement.transform.localPosition = (Vector3) value;
            };

            _animationSwim.Children.Add(animation);
            // Reads the field when the storyboard ends, so any later change to _completeAction
            // decides what runs.
            _animationSwim.Completed += (sender, args) =>
            {
                if(_completeAction != null)
                _completeAction();
            };
            _animationSwim.Begin();
        }

        public void LoadCat(int wordDirection)
        {
            var localPositionCat = Vector3.zero;
            var localPositionElem = Vector3.zero;
            int height = 0, width = 0;

            // Each shell image serves two calls. After Init, calls 1 and 2 use the first pick, and
            // call 3 resets the counter, switches between 1 and 2, and counts again.
            if (_indexShell > 1)
            {
                _indexShell = 0;
                ShellImage = ShellImage == 1 ? 2 : 1;
            }
            _indexShell++;

            // Offsets are multiplied by -wordDirection so the layout mirrors for the other
            // direction. If ShellImage is neither 1 nor 2, positions stay zero and the size stays
            // 0.
            if (ShellImage == 1)
            {
                localPositionCat = new Vector3(282 * -wordDirection, -15, 0);
                localPositionElem = new Vector3(-210 * -wordDirection, -354, 0);
                height = 690;
                width = 1378;
            }
            if (ShellImage == 2)
            {
                localPositionCat = new Vector3(340 * -wordDirection, 0, 0);
                localPositionElem = new Vector3(-321 * -wordDirection, -262, 0);
                height = 750;
                width = 892;
            }

            // An x scale of -1 flips the cat horizontally when wordDirection is 1.
            Cat.transform.localScale = new Vector3(-wordDirection, 1, 1);
            Cat.transform.localPosition = localPositionCat;

            // The shell is created once and then reused, with its texture, size, parent and
            // placement reset on each call.
            if (_cutShell == null)
                _cutShell = Instantiate(CutShellPrefab);
            // For example, ShellImage 2 loads "Images/Identifying/cut_shell_2".
            _cutShell.mainTexture = EntryPointBase.ResourcesLoader.Load<Texture>(ShellPath + ShellImage);
            _cutShell.height = height;
            _cutShell.width = width;
            _cutShell.transform.parent = ContainerCat.transform;
            _cutShell.transform.localScale = new Vector3(-wordDirection, 1, 1);
            _cutShell.transform.localPosition = localPositionElem;
        }

        public void UnloadResources()
        {
            // Frees the shell texture and the zoom, shift and swim storyboards this component
            // created.
            Utilities.DestroyTextures(_cutShell);
            Utilities.DestroyAnimations(_containerZoomAnimation, _containerShiftAnimation, _animationSwim);
        }

        private void ResetZoom()
        {
            ContainerZoom.transform.localPosition = Vector3.zero;
            ContainerZoom.transform.localScale = Vector3.one;
        }

        #region Animations

        private void ContainerZoomAnimation(bool zoomAndShift, Vector3 @from, Vector3 to, int wordDirection)
        {
            // Each call replaces the previous zoom storyboard. Like the shift storyboard, it lives
            // on ContainerZoom, while the swim storyboard lives on this object.
            Utilities.DestroyAnimations(_containerZoomAnimation);
            _containerZoomAnimation = ContainerZoom.AddComponent<Storyboard>();
            var animation = new Vector3Animation
            {
                RepeatForever = false,
                AutoReverse = false,
                Duration = _durationAnimationContainer,
                From = from,
                To = to,
                EasingFunction = new CubicEase { EasingMode = EasingFunction.EasingMode.EaseInOut }
            };
            animation.Tick += value =>
            {
                ContainerZoom.transform.localScale = (Vector3) value;
            };

            _containerZoomAnimation.Children.Add(animation);
            // Completion picks the next step. A zoom-out clears AnimationLettersCompleted, plays
            // the swim-out sound and starts the swim with the stored callback, while a zoom-in
            // marks the letters' animation as complete.
            _containerZoomAnimation.Completed += (sender, args) =>
            {
                if (!zoomAndShift)
                {
                    AnimationLettersCompleted = false;
                    ((Application) EntryPointBase.Current).AppMediaPlayer.PlaySound("Acts/Identifying/diver_swim_out", false);
                    LettersSwim(wordDirection, _completeAction);
                }
                else
                {
                    AnimationLettersCompleted = true;
                }
            };

            _containerZoomAnimation.Begin();
        }

        private void ContainerShiftAnimation(Vector3 @from, Vector3 to)
        {
            Utilities.DestroyAnimations(_containerShiftAnimation);
            _containerShiftAnimation = ContainerZoom.AddComponent<Storyboard>();
            // Uses the same duration and easing as the zoom, so position and scale move in step.
            var animation = new Vector3Animation
            {
                RepeatForever = false,
                AutoReverse = false,
                Duration = _durationAnimationContainer,
                From = from,
                To = to,
                EasingFunction = new CubicEase { EasingMode = EasingFunction.EasingMode.EaseInOut }
            };
            animation.Tick += value =>
            {
                ContainerZoom.transform.localPosition = (Vector3)value;
            };

            _containerShiftAnimation.Children.Add(animation);
            _containerShiftAnimation.Begin();
        }

        #endregion
        
    }
}
