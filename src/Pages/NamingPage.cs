/*
 * Runs the underwater naming activity: after the preloader completes, one letter at a time is
 * shown, swiped left or right through a looping list, voiced and paired with a fish. Swipes wired
 * up in OnNavigatedToCompleted go to OnArrowClick, which picks the next letter and starts the
 * letter and background animations. When the letter slide finishes, the fish name plays, progress
 * is recorded and the tap hint restarts. Progress is kept both in OptionsProvider.NamingProgress
 * and in the session list of shown letters; once every letter has been shown, the stored progress
 * is reset and the rewards page opens. A finished set skips all progress tracking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Animations.EasingFunction;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Cubes;
using Assets.FenvilorLib.Unity3D.NGUI.ProgressTools;
using letters.Scripts.Pages.Naming;
using letters.Scripts.Service;
using letters.Scripts.TasksManagers;
using NGUI.Scripts.UI;
using UnityEngine;
using EasingMode = Assets.FenvilorLib.Unity3D.Animations.EasingFunction.EasingMode;

namespace letters.Scripts.Pages
{
    public class NamingPage : LettersGamePageBase
    {
        public NamingPreloader NamingPreloader;
        public LettersController LettersController;
        public HandleController HandleController;
        public UITexture Underwater;
        public GameObject ActivityPanel;
        public GameObject BubbleContainer;
        public GameObject BackgroundContainer;
        public LetterFishController LetterFishController;
        public FishController FishController;
        public ProgressBar ProgressBar;
        public GameObject PreloaderHomeButton;

        /// <summary>
        /// Replaced in PrepareLevel by the tasks manager's list; its order is the swipe order, and
        /// it wraps at both ends.
        /// </summary>
        private List<char> _lettersList = new List<char>();
        /// <summary>
        /// Letters displayed this session: their count fills the progress bar, and when it holds
        /// every letter the reward is triggered. Cleared when leaving the page.
        /// </summary>
        private readonly List<char> _showedLetters = new List<char>();
        /// <summary>
        /// While true, OnArrowClick ignores swipes; the reward callback sets it, and StartLevel and
        /// OnLetterScale clear it.
        /// </summary>
        private bool _blockClick;
        private char _letter;

        /// <summary>
        /// Setting the letter also pushes it to LettersController.CurrentLetter, so the page and
        /// the controller hold the same letter.
        /// </summary>
        private char Letter
        {
            get { return _letter; }
            set
            {
                _letter = value;
                LettersController.CurrentLetter = _letter;
            }
        }

        /// <summary>
        /// OnArrowClick adds the step before reading this, so until StartLevel runs it holds the
        /// index one before the first letter to show.
        /// </summary>
        private int _letterIndex;
        private RepeatHint _nextButtonHint;
        private Storyboard _backgroundAnimation;
        /// <summary>
        /// DurationAnimation is unused here. The background animation uses its own literal 2000 ms.
        /// </summary>
        private const float DurationAnimation = 1000;
        private const float CoefficientShiftBg = 0.2f;
        private const string UnderwaterTexturePath = "Images/BG/activity_1_dont_scale";

        private NamingTasksManager _namingTasksManager;
        /// <summary>
        /// True when the current move came from a swipe and false for the automatic first move; it
        /// decides whether NamingProgress advances and how soon the hint appears.
        /// </summary>
        private bool _clickEvent;

        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);

            // A finished set has no progress to show, so the bar is hidden.
            ProgressBar.gameObject.SetActive(!IsSetFinished);

            HomeButton.SetActive(false);
            NamingPreloader.InitPreloader();
        }

        public override void SetServiceButtons()
        {
            LettersGameTasksManager.SetNavigationButtons(new[] { HomeButton, PreloaderHomeButton },
                gameObject.scene, Position.LeftTop);
        }

        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();

            // The activity is built only when the preloader reports completion.
            NamingPreloader.OnComplete = Init;

            // Only the two horizontal directions move the letters; any other direction is ignored.
            HandleController.StartAction = delegate(HandleDirection type)
            {
                if (type == HandleDirection.ToLeft)
                {
                    OnArrowClick(-1);
                }
                else if (type == HandleDirection.ToRight)
                {
                    OnArrowClick(1);
                }
            };

            LettersController.BigLetterAction = delegate { OnLetterClick(true); };
            LettersController.SmallLetterAction = delegate { OnLetterClick(false); };

            // The handle collider, disabled in OnArrowClick, is re-enabled only after the fish has
            // appeared, so no new swipe can start mid-transition.
            LettersController.OnLetterMoveComplete = delegate
            {
                var path = _namingTasksManager.FishNamePath + CheckPrefix(Letter.ToString());
                MediaPlayer.PlaySound(path);
                SetProgress();
                LetterFishController.InitFish(Letter, delegate
                {
                    // The hint comes 2 s after the automatic first letter and 10 s after a user
                    // swipe.
                    InitTapHint(TimeSpan.FromSeconds(_clickEvent ? 10 : 2));
                    HandleController.BoxCollider.enabled = true;
                });
            };

            // Clicks are unblocked once the letter scale animation reports in.
            LettersController.OnLetterScale = delegate { _blockClick = false; };

            // Shown last so that every callback above is already set before the preloader can
            // complete.
            NamingPreloader.ShowPreloader();
        }

        public override void OnNavigatedFrom()
        {
            StopAllCoroutines();

            // Cleared so that on return PrepareLevel rebuilds it from the stored progress alone.
            _showedLetters.Clear();
            NamingPreloader.UnloadResources();
            ActivityPanel.SetActive(false);

            UnloadResources();
            StopAllCoroutines();
            base.OnNavigatedFrom();
        }

        protected override string GetGameName()
        {
            return "Naming";
        }

        /// <summary>
        /// Order matters: PrepareLevel sets _namingTasksManager and _lettersList, which
        /// InitProgress and StartLevel then read.
        /// </summary>
        private void Init()
        {
            MediaPlayer.StopBackgroundSound();
            MediaPlayer.PlayUnderwaterSound();

            ActivityPanel.SetActive(true);
            // Shown as the preloader's was: an exercise hides both and has its own home button.
            HomeButton.SetActive(PreloaderHomeButton.activeSelf);
            LettersController.gameObject.SetActive(false);

            CreateUnderwaterBackground();
            PrepareLevel();
            FishController.Init();
            InitProgress();
            StartLevel();
        }

        private void OnLetterClick(bool isBigLetter)
        {
            // Two sounds are queued: the letter case first, then the letter's own sound.
            var letterType = "alphabet/" + (isBigLetter ? "upper" : "lower");
            var letterSoundPath = _namingTasksManager.LettersPath + CheckPrefix(Letter.ToString());

            MediaPlayer.PlaySoundsLine(new[] {letterType, letterSoundPath});
        }

        private void InitTapHint(TimeSpan firstInterval)
        {
            // The first hint fires after firstInterval; each firing nudges the handle to the right
            // and asks for the next one 7 s later.
            _nextButtonHint = new RepeatHint(gameObject,
                firstInterval, TimeSpan.FromSeconds(7), 100,
                () =>
                {
                    HandleController.Move(HandleDirection.ToRight, true);
                    return TimeSpan.FromSeconds(7);
                });
            _nextButtonHint.StartWithFirstInterval(firstInterval);
        }

        private void StopTapHint()
        {
            // The ghost is hidden even when no hint is running.
            HandleController.GhostObject.gameObject.SetActive(false);
            if (_nextButtonHint != null)
            {
                _nextButtonHint.Stop();
                _nextButtonHint = null;
            }
        }

        private void PrepareLevel()
        {
            _namingTasksManager = (NamingTasksManager) LettersGameTasksManager;
            _lettersList = _namingTasksManager.GetLettersList();

            if (!IsSetFinished)
            {
                // The index is set one lower because StartLevel's first OnArrowClick(1) adds one.
                // Example: progress 3 gives index 2, and the first move lands on index 3, the
                // letter set below.
                _letterIndex = OptionsProvider.NamingProgress - 1;

                // Progress at or beyond the list length restarts at 0 so the lookup below stays in
                // range.
                if (OptionsProvider.NamingProgress >= _lettersList.Count)
                {
                    OptionsProvider.NamingProgress = 0;
                }

                Letter = _lettersList[OptionsProvider.NamingProgress];

                // Letters before the stored progress count as already shown, so the bar and the
                // completion check include them.
                for (var i = 0; i < OptionsProvider.NamingProgress; i++)
                {
                    _showedLetters.Add(_lettersList[i]);
                }
            }
            else
            {
                // With -1, the first OnArrowClick(1) lands on letter 0.
                _letterIndex = -1;
                Letter = _lettersList[0];
            }

            LettersController.SetLetters(Letter);
        }

        private void StartLevel()
        {
            LettersController.gameObject.SetActive(true);

            BubbleFactory.Init(BubbleContainer, gameObject, 400, 10);

            _blockClick = false;
            LettersController.LettersAnimate = false;

            LettersController.ClearLetters();
            // clickEvent is false, so the current letter is shown without advancing NamingProgress
            // and the hint gets the short 2 s delay.
            OnArrowClick(1, false);
        }

        private void InitProgress()
        {
            ProgressBar.ItemsCount = _lettersList.Count;
            ProgressBar.DrawProgressItems();

            // For a finished set the items just drawn are removed and the count is zeroed.
            if (IsSetFinished)
            {
                ProgressBar.ItemsCount = 0;
                ProgressBar.DestroyProgress();
            }
            else
            {
                ProgressBar.FillProgress(OptionsProvider.NamingProgress, false);
            }
        }

        private void CreateUnderwaterBackground()
        {
            Underwater.mainTexture = EntryPointBase.ResourcesLoader.Load<Texture>(UnderwaterTexturePath);
            if (Underwater.mainTexture != null)
            {
                // Repeat wrapping lets uvRect.x pass 0 or 1 and still tile the image, which
                // StartUnderwaterAnimation relies on.
                Underwater.mainTexture.wrapMode = TextureWrapMode.Repeat;
            }
        }

        private void OnArrowClick(int step, bool clickEvent = true)
        {
            // Recorded before the block check, so even an ignored swipe changes the flag.
            _clickEvent = clickEvent;
            if (_blockClick || LettersController.LettersAnimate)
            {
                return;
            }

            StopTapHint();
            HandleController.BoxCollider.enabled = false;
            // Wraps at both ends: with 26 letters, index 25 plus 1 becomes 0, and index 0 minus 1
            // becomes 25.
            _letterIndex += step;

            if (_letterIndex >= _lettersList.Count)
            {
                _letterIndex = 0;
            }
            if (_letterIndex < 0)
            {
                _letterIndex = _lettersList.Count - 1;
            }

            // Checked before the next letter is shown, so the reward comes on the swipe after the
            // last new letter was seen. The callback sets _blockClick so that later swipes do
            // nothing.
            if (!IsSetFinished && _lettersList.All(a => _showedLetters.Contains(a)))
            {
                OptionsProvider.NamingProgress = 0;
                NavigateToRewardsPage(TimeSpan.FromSeconds(1), 1,
                    () => { _blockClick = true; });

                return;
            }

            LetterFishController.HideFish();
            Letter = _lettersList[_letterIndex];
            // A step of 1 gives x = -1024 times the scale (off to the left); a step of -1 gives
            // +1024 times the scale.
            var endPosition = new Vector3(2048 * -step / 2f * LettersController.transform.localScale.x,
                LettersController.LettersStartPos.y, 0);
            LettersController.CompleteAnimation(LettersController.LettersStartPos, endPosition);
            // The background shifts 0.2 of the texture width in the swipe direction.
            StartUnderwaterAnimation(CoefficientShiftBg * step);
        }

        private void SetProgress()
        {
            // Nothing is recorded for a finished set or for a letter already shown, so swiping
            // back never counts a letter twice.
            if (IsSetFinished || _showedLetters.Contains(Letter))
            {
                return;
            }

            _showedLetters.Add(Letter);
            // Only swipes advance the stored progress: the automatic first letter joins the list
            // but not NamingProgress.
            if (_clickEvent)
            {
                OptionsProvider.NamingProgress++;
            }
            ProgressBar.FillProgress(_showedLetters.Count, true);
        }

        private void StartUnderwaterAnimation(float coefficient)
        {
            var fromCoefficient = Underwater.uvRect.x;
            var toCoefficient = fromCoefficient + coefficient;
            // This turns the UV shift into pixels. For a coefficient of 0.2 or -0.2 that is 409.6
            // px over the whole animation; the sign comes from the direction of the shift.
            var positionScale = Math.Abs(coefficient) * 2048;
            // prev starts at the scaled start value, so the first tick's displacement is measured
            // from where the background was.
            float prev = fromCoefficient * positionScale;

            _backgroundAnimation = BackgroundContainer.AddComponent<Storyboard>();
            var anim = new DoubleAnimation
            {
                RepeatForever = false,
                AutoReverse = false,
                Duration = TimeSpan.FromMilliseconds(2000),
                From = fromCoefficient,
                To = toCoefficient,
                EasingFunction = new Linear {EasingMode = EasingMode.EaseIn}
            };
            // Each tick sets the UV offset, then passes the change in pixel offset since the last
            // tick, tripled, to the bubbles. Example: a value moving from 0.2 to 0.21 at scale
            // 409.6 is 4.096 px, so the bubbles move 12.288.
            anim.Tick += value =>
            {
                Underwater.uvRect = new Rect((float)value, 0, 1, 1);

                var changePositionX = ((float) value) * positionScale;
                var displacement = changePositionX - prev;
                prev = changePositionX;

                BubbleFactory.DisplacementX = displacement * 3;
            };

            _backgroundAnimation.Completed += delegate
            {
                // After five 0.2 steps uvRect.x is near 1 or -1, which with repeat wrapping looks
                // the same as 0. It is snapped back to 0 so the offset stays bounded, and the 0.01
                // tolerance absorbs float drift.
                if (Math.Abs(Math.Abs(Underwater.uvRect.x) - 1) < 0.01f)
                {
                    Underwater.uvRect = new Rect(0, 0, 1, 1);
                }
            };
            _backgroundAnimation.Children.Add(anim);
            _backgroundAnimation.Begin();
        }

        private void UnloadResources()
        {
            // Only the most recent background Storyboard is referenced here.
            Utilities.DestroyAnimations(_backgroundAnimation);

            if (BubbleFactory.TimerBubbles != null)
            {
                BubbleFactory.TimerBubbles.Stop();
            }
            BubbleFactory.Clear();
            EntryPointBase.ResourcesLoader.Unload(Underwater.mainTexture);
        }
    }
}
