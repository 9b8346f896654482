/*
 * Keeps one shared letter display and its sounds in static fields, so Init must run before any
 * other member. Init stores the host object, the sound path prefixes, the container and the play
 * button, hooks the button's click to the letter-name sound, and creates the "Letter" child that
 * later shows textures. LoadLetter hides the button and swaps in an outline or full texture,
 * unloading the previous one. ShowAnimation fades the given part views out, then shows the button
 * again and plays a sound sequence. After each sound start, _blockPlay ignores further button
 * clicks until the shared DispatcherTimer ticks 2000 ms later.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Pages;
using Assets.FenvilorLib.Unity3D.Timer;
using NGUI.Scripts.UI;
using letters.Scripts.Common;
using UnityEngine;
using EasingFunction = Assets.FenvilorLib.Unity3D.Animations.EasingFunction;

namespace letters.Scripts.Pages.Forming
{
    /// <summary>
    /// All state is static, so only one letter display exists at a time, and each call acts on
    /// whatever the last Init and LoadLetter set up.
    /// </summary>
    public static class LetterBuilder
    {
        private static GameObject _go;
        private static char _letter;
        /// <summary>
        /// Created lazily on _go by BlockPlayProcessing and reused afterwards.
        /// </summary>
        private static DispatcherTimer _timer;
        private static Storyboard _animation;
        private static GameObject _letterGo;
        /// <summary>
        /// Set to true whenever a sound starts and cleared only by the timer tick, so
        /// PlayLetterName does nothing during that window.
        /// </summary>
        private static bool _blockPlay;
        /// <summary>
        /// Local position of the "Letter" object inside the container.
        /// </summary>
        private static readonly Vector3 LetterStartPosition = new Vector3(335, 0, 0);
        private static GameObject _container;
        private static UIButtonSimpleBase _buttonPlayLetter;
        /// <summary>
        /// Appended after the letter in every sound path; it is non-empty only for 'z'.
        /// </summary>
        private static string _prefix;
        private static UITexture _letterTexture;
        /// <summary>
        /// PlayLetterName uses only element 0; ShowAnimation builds its paths from a separate list.
        /// </summary>
        private static string[] _lettersPaths;

        public static void Init(GameObject container, UIButtonSimpleBase buttonPlayLetter, GameObject go, string[] lettersPath)
        {
            _go = go;
            _lettersPaths = lettersPath;
            _container = container;
            _buttonPlayLetter = buttonPlayLetter;
            _buttonPlayLetter.Click += (sender, args) => PlayLetterName();
            // Must come after _container is assigned, because CreateLetter parents the new object
            // to it.
            CreateLetter();
        }

        private static void PlayLetterName()
        {
            if (_blockPlay) return;

            // The path is the first prefix, then the letter character, then _prefix; for 'z' the
            // language prefix ends up after the letter.
            EntryPoint.Current.AppMediaPlayer.PlaySound(_lettersPaths[0] + _letter + _prefix);
            _blockPlay = true;
            BlockPlayProcessing();
        }

        /// <summary>
        /// Clears _blockPlay 2000 ms after the timer starts. The timer component and its handler
        /// are added to _go only once and then reused.
        /// </summary>
        private static void BlockPlayProcessing()
        {
            // Lazy creation adds one timer component and one Tick handler, so repeated calls never
            // stack handlers.
            if (_timer == null)
            {
                _timer = _go.AddComponent<DispatcherTimer>();
                _timer.Tick += (sender, args) => _blockPlay = false;
            }

            // These settings are applied again on every call before Begin, and the tick fires once
            // per start.
            _timer.IsLooped = false;
            _timer.Interval = TimeSpan.FromMilliseconds(2000);
            _timer.Begin();
        }

        private static void CreateLetter()
        {
            // The new object starts at the scene root and is then moved under the container, so
            // its local position and scale are set after parenting.
            _letterGo = new GameObject { name = "Letter" };
            _letterGo.AddComponent<UITexture>();
            _letterGo.transform.parent = _container.transform;
            _letterGo.transform.localPosition = LetterStartPosition;
            // Initial scale only; LoadLetter overrides it with 1 or 2.
            _letterGo.transform.localScale = Vector3.one * 2;
        }

        public static void LoadLetter(bool full, char letter)
        {
            // The play button stays hidden until ShowAnimation's Completed handler turns it back
            // on.
            _buttonPlayLetter.gameObject.SetActive(false);
            _letter = letter;
            _prefix = _letter == 'z' ? EntryPoint.Current.PrefixLanguage : string.Empty;

            // Skipped on the first load, when no texture has been assigned yet, and after Clear
            // has set mainTexture to null.
            if (_letterTexture != null && _letterTexture.mainTexture != null)
                EntryPoint.ResourcesLoader.Unload(_letterTexture.mainTexture);

            float scale;
            Texture2D tex;
            // Outline mode loads "Images/Forming/<letter>_outline" at scale 2, so for letter 'a'
            // with full false the path is "Images/Forming/a_outline". Full mode loads
            // "Images/Forming/<letter>" at scale 1.
            if (!full)
            {
                tex = EntryPoint.ResourcesLoader.Load<Texture2D>("Images/Forming/" + letter + "_outline");
                scale = 2;
            }
            else
            {
                tex = EntryPoint.ResourcesLoader.Load<Texture2D>("Images/Forming/" + letter);
                scale = 1;
            }

            // If CreateLetter has not run, the texture is loaded but nothing displays it.
            if (_letterGo != null)
            {
                _letterTexture = _letterGo.GetComponent<UITexture>();
                _letterTexture.mainTexture = tex;
                // The widget takes the texture's pixel size, so the shown size is the pixel size
                // times the scale chosen above.
                _letterTexture.width = tex.width;
                _letterTexture.height = tex.height;
                _letterTexture.transform.localScale = Vector3.one * scale;
                // Depth 1 keeps the letter below pieces snapped by LetterPiece, which set depth 5,
                // because NGUI draws higher depths on top.
                _letterTexture.depth = 1;
            }

            // Releases assets that nothing references any longer, such as the texture unloaded
            // above.
            Resources.UnloadUnusedAssets();
        }

        public static void StopAnimation()
        {
            // _animation is null until ShowAnimation has run once.
            if (_animation != null)
                _animation.Stop();
        }

        /// <summary>
        /// Fades every view in partViews from opaque to transparent over 1500 ms, then plays the
        /// given sounds for the current letter.
        /// </summary>
        public static void ShowAnimation(List<UITexture> partViews, IEnumerable<string> soundPaths)
        {
            // A new Storyboard is added on every call, and the previous one is destroyed.
            Utilities.DestroyAnimations(_animation);
            _animation = _go.AddComponent<Storyboard>();
            var colorFadeAnimation = new DoubleAnimation
            {
                RepeatForever = false,
                AutoReverse = false,
                Duration = TimeSpan.FromMilliseconds(1500),
                From = 1.0f,
                To = 0.0f,
                EasingFunction = new EasingFunction.Linear { EasingMode = EasingFunction.EasingMode.EaseIn }
            };
            // Each tick sets all part views to a white tint whose alpha is the animated value,
            // which runs from 1 down to 0.
            colorFadeAnimation.Tick += value => {
                foreach (var partView in partViews)
                    partView.color = new Color(1f, 1f, 1f, (float)value);
            };
            _animation.Children.Add(colorFadeAnimation);
            // The button shown here is the one LoadLetter hid, so it becomes clickable only after
            // the fade ends.
            _animation.Completed += (sender, args) => {
                _buttonPlayLetter.gameObject.SetActive(true);
                // soundPaths is enumerated only at this point, so its contents at completion time
                // are used. Each entry becomes path + letter + _prefix.
                var soundLine = soundPaths.Select(path => string.Format("{0}{1}{2}", path, _letter, _prefix)).ToArray();
                EntryPoint.Current.AppMediaPlayer.PlaySoundsLine(true, soundLine);
                // Blocks the play button for 2000 ms from the start of the sound sequence.
                _blockPlay = true;
                BlockPlayProcessing();
            };
            _animation.Begin();
        }

        /// <summary>
        /// Setting mainTexture to null makes the next LoadLetter skip its unload step for this
        /// texture.
        /// </summary>
        public static void Clear()
        {
            if (_letterTexture != null)
            {
                EntryPoint.ResourcesLoader.Unload(_letterTexture.mainTexture);
                _letterTexture.mainTexture = null;
            }
        }
    }
}
