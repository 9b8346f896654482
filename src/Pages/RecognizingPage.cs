/*
 * Runs the fishing activity for recognizing a letter or number. When the boat animation ends,
 * StartLevel sets up bubbles, fish and the progress bar, and StartGame picks the question; after a
 * delay StartPlay spawns the fish and lowers the hook. A press on the catch button pulls the hook
 * up through HookShift, and when FishesFactory raises FishCatching, FishCatching scores that fish
 * with CorrectFish and restarts the pull from its height. The pull's completion calls
 * FishProcessing to drop or keep the fish and move to the next round or to the rewards page.
 * Progress is read from and saved to OptionsProvider.RecognizingProgress unless IsSetFinished is
 * set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.HandHint.Tap;
using Assets.FenvilorLib.Unity3D.NGUI.ProgressTools;
using Assets.FenvilorLib.Unity3D.Pages;
using Assets.FenvilorLib.Unity3D.Timer;
using letters.Scripts.Pages.Recognizing;
using letters.Scripts.TasksManagers;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;
using TimeSpan = System.TimeSpan;
using Debug = UnityEngine.Debug;
using EasingFunction = Assets.FenvilorLib.Unity3D.Animations.EasingFunction;

namespace letters.Scripts.Pages
{
    /// <summary>
    /// Page where the hook is lowered to catch the fish showing the asked letter or number. A round
    /// needs _amountFishesPrize correct catches, and a cycle needs _amountCorrectAnswerCycle
    /// rounds.
    /// </summary>
    public class RecognizingPage : LettersGamePageBase
    {
        #region InspectorFields
        public RecognizingPreloader Preloader;
        public FishesFactory FishesFactory;
        public BoatShift BoatShift;
        public UITexture Background;
        public UIButtonSimpleBase CatchButton;
        public GameObject ContainerStatistic;
        public GameObject ContainerBubble;
        public GameObject ContainerButtonCatch;
        public GameObject Act;
        public GameObject Hook;
        public UILabel LabelName;
        public ProgressBar ProgressBar;
        public TapHandHint TapHint;
        public UIButtonSimpleBase GameField;

        /// <summary>
        /// StartGame indexes entries 0 to _amountFishesPrize - 1, so the list must hold at least
        /// that many textures.
        /// </summary>
        public List<UITexture> FishesPrize = new List<UITexture>();
        #endregion

        #region Fields

        private Fish _fish;
        private string _catchingLetter = string.Empty;
        private string _question = string.Empty;
        private GameObject _catchingFish;
        private Storyboard _hookAnimation;
        private Vector3 _hookStartPosition;
        private Vector3 _hookEndPosition;
        private BoxCollider _hookCollider;

        /// <summary>
        /// Catches needed per round, taken from the task manager on navigation.
        /// </summary>
        private int _amountFishesPrize;
        /// <summary>
        /// Correct catches made in the current round; it is also the index of the next prize icon
        /// to turn green.
        /// </summary>
        private int _indexFishesPrize;
        /// <summary>
        /// Completed rounds in the cycle; it is used as the task index for the question and its
        /// wrong answers.
        /// </summary>
        private int _indexCorrectAnswer;
        /// <summary>
        /// Y the hook is lowered to, also passed to FishesFactory as the bottom of the fish area.
        /// </summary>
        private const float BottomUnderwaterY = -500;
        private const float DurationBubbleGenerate = 700;

        /// <summary>
        /// Set by StartLevel and cleared by the next StartGame; while it is set HookShift does
        /// nothing, and StartGame runs its one-time hook setup.
        /// </summary>
        private bool _showPrizeActive;
        /// <summary>
        /// True from a catch press until the pull ends; it makes animation ticks carry the caught
        /// fish and makes the pull's completion call FishProcessing.
        /// </summary>
        private bool _hookOutScene;
        /// <summary>
        /// Set on each navigation and cleared by the first StartPlay, so the long fishing intro
        /// plays once per visit.
        /// </summary>
        private bool _startGame;
        private IEnumerator _waitPressedButton;
        private IEnumerator _sleepTimer;
        private Texture2D _fishGreen;
        private Texture2D _fishGray;

        private int _amountCorrectAnswerCycle;
        /// <summary>
        /// Correct catches across the whole cycle; CorrectFish divides it by tasks count times
        /// catches per round.
        /// </summary>
        private int _progressBarCounter;
        private const int AmountCorrectSounds = 24;
        private RecognizingTaskManager _recognizingTaskManager;
        /// <summary>
        /// While true, GameFieldClick ignores clicks instead of replaying the fishing hint.
        /// </summary>
        private bool _lockCatchFishAudio;
        private DispatcherTimer _timer;
        private string[] _questionSoundPath;
        private bool _tapHintComplete;
        private Coroutine _delayIntroCoroutine;
        /// <summary>
        /// Set by RepeatTask so that GameFieldClick swallows the next field click.
        /// </summary>
        private bool _pressedRepeatTask = false;
        private bool _actFinished;
        #endregion

        #region Methods

        protected override void InitPage()
        {
            base.InitPage();

            UIEventListener.Get(CatchButton.gameObject).onPress = OnCatchButtonClick;
            GameField.Click += GameFieldClick;
        }

        protected override void Update()
        {
            base.Update();

            // Any mouse-down restarts the 60 second keep-awake window.
            if (Input.GetMouseButtonDown(0))
            {
                ClickEvent();
            }
        }

        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);

            _recognizingTaskManager = (RecognizingTaskManager) LettersGameTasksManager;

            // Puts the statistic container at the left edge, a third of the height up; on a
            // 1024x768 screen that is (-512, 256).
            ContainerStatistic.transform.localPosition = new Vector2(-Screen.width / 2f, Screen.height / 3f);
            _amountCorrectAnswerCycle = _recognizingTaskManager.GetTasksCount();
            _amountFishesPrize = _recognizingTaskManager.GetRoundQuestionsCount();

            if (!IsSetFinished)
            {
                _indexCorrectAnswer = OptionsProvider.RecognizingProgress;
                // Each saved completed round is counted as one progress step per catch. This matches
                // the FillProgress divisor in CorrectFish, which is tasks count * catches per round.
                _progressBarCounter = _indexCorrectAnswer*_amountFishesPrize;
            }
            else
            {
                _indexCorrectAnswer = _progressBarCounter = 0;
            }

            // Starts the keep-awake window as soon as the page opens.
            ClickEvent();
            Hook.SetActive(false);
            CatchButton.gameObject.SetActive(false);
            // Locks field-click hints until StartPlay's WaitUnlockCatchFishAudio releases them
            // five seconds after the first round starts.
            _lockCatchFishAudio = true;
            _startGame = true;
            FishesFactory.Init();
            Preloader.Init();
        }

        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();

            Act.SetActive(false);
            BoatShift.Init(Preloader.Boat, gameObject);
            // The level starts only after the boat animation finishes.
            BoatShift.BoatAnimationCompleted += StartLevel;
            StartCoroutine(WaitBeforeTask());

            Background.mainTexture = EntryPointBase.ResourcesLoader.Load<Texture>("Images/BG/activity_3_back");
            Background.depth = 0;
            Background.width = 2048;
            Background.height = 1536;
        }

        public override void OnNavigatedFrom()
        {
            StopTaskHintSound();
            // Detaches StartLevel so a late boat completion cannot start the level after leaving.
            BoatShift.BoatAnimationCompleted = null;
            // This can cut SleepTimer short, which is why OnNavigatedFromCompleted resets the
            // sleep timeout.
            StopAllCoroutines();

            if (ProgressBar.ItemsCount > 0)
            {
                ProgressBar.DestroyProgress();
            }

            EntryPointBase.ResourcesLoader.Unload(Background.mainTexture);
            EntryPointBase.ResourcesLoader.Unload(_fishGreen);
            EntryPointBase.ResourcesLoader.Unload(_fishGray);

            base.OnNavigatedFrom();
        }

        public override void OnNavigatedFromCompleted()
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            if (BoatShift.BoatShiftAnimation != null)
            {
                BoatShift.BoatShiftAnimation.Stop();
            }
            FishesFactory.Reset();
            BubbleFactory.Clear();

            Utilities.DestroyAnimations(_hookAnimation);

            base.OnNavigatedFromCompleted();
        }

        protected override string GetGameName()
        {
            return "Recognizing";
        }

        private void InitTapHint()
        {
            TapHint.TargetPosition = CatchButton.transform.position;
            TapHint.Play();
        }

        /// <summary>
        /// Adds a new DispatcherTimer component that replays the question every 10 seconds in a
        /// loop, until StopTaskHintSound stops and destroys it.
        /// </summary>
        private void RepeatTaskHintSound()
        {
            _timer = gameObject.AddComponent<DispatcherTimer>();
            _timer.Interval = TimeSpan.FromSeconds(10);
            _timer.DestroyOnDisable = true;
            _timer.StopOnDisable = true;
            _timer.Tick += (sender, args) =>
            {
                MediaPlayer.PlaySoundsLine(true, _questionSoundPath);
            };
            _timer.Stop();

            _timer.Begin();
            _timer.IsLooped = true;
        }

        private void StopTaskHintSound()
        {
            if (_timer == null)
            {
                return;
            }

            _timer.Stop();
            Destroy(_timer);
        }

        /// <summary>
        /// Restarts the keep-awake window: the screen stays on for 60 seconds after the last click,
        /// then returns to the system setting.
        /// </summary>
        private void ClickEvent()
        {
            if (_sleepTimer != null)
            {
                StopCoroutine(_sleepTimer);
                _sleepTimer = null;
            }

            _sleepTimer = SleepTimer();
            StartCoroutine(_sleepTimer);
        }

        private IEnumerator SleepTimer()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            yield return new WaitForSeconds(60);
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }

        /// <summary>
        /// Plays the intro one second after navigation, with the numbers variant when the task
        /// manager holds numbers.
        /// </summary>
        private IEnumerator WaitBeforeTask()
        {
            yield return new WaitForSeconds(1);
            string introPath = "Acts/Recognizing/cat_1";
            if (_recognizingTaskManager.IsNumbers)
            {
                introPath += "_numbers";
            }
            MediaPlayer.PlaySound(introPath, true);
        }

        private void StartLevel()
        {
            Preloader.Destroy();
            Hook.SetActive(false);
            MediaPlayer.StopBackgroundSound();
            MediaPlayer.PlayUnderwaterSound();

            BubbleFactory.Init(ContainerBubble, gameObject, DurationBubbleGenerate, 20);
            // Clearing first keeps a repeated StartLevel from subscribing FishCatching twice.
            FishesFactory.FishCatching = null;
            FishesFactory.FishCatching += FishCatching;
            Act.SetActive(true);
            // Makes the StartGame call below run the one-time hook setup.
            _showPrizeActive = true;
            // Parks the hook at y 1536, above the pull's end height of 1228.8.
            Hook.transform.localPosition = new Vector3(0, 768*2, 0);
            _catchingFish = null;
            foreach (var fish in FishesPrize)
            {
                fish.enabled = false;
            }
            StartGame();
            
            CatchButton.gameObject.SetActive(true);
            // Draws one progress item per task in the cycle.
            ProgressBar.ItemsCount = _amountCorrectAnswerCycle;
            ProgressBar.DrawProgressItems();

            if (!IsSetFinished)
            {
                // Fills the bar with the saved number of completed rounds.
                ProgressBar.FillProgress(OptionsProvider.RecognizingProgress, false);
            }
            else
            {
                // When the set is finished, no progress bar is shown.
                ProgressBar.ItemsCount = 0;
                ProgressBar.DestroyProgress();
            }

            // Starts the 10 second question repeat for the first round.
            RepeatTaskHintSound();
        }

        private void StartGame()
        {
            ContainerButtonCatch.SetActive(true);

            _indexFishesPrize = 0;
            _actFinished = false;
            if (_fishGray == null)
            {
                _fishGray = EntryPointBase.ResourcesLoader.Load<Texture2D>("Images/Recognizing/fish_cartoon_gray");
            }
            // Every prize icon of the new round starts gray, and CorrectFish turns them green one
            // by one.
            for (int i = 0; i < _amountFishesPrize; i++)
            {
                FishesPrize[i].mainTexture = _fishGray;
                FishesPrize[i].enabled = true;
            }

            // Runs only on the first StartGame after StartLevel; clearing the flag here lets
            // HookShift work when StartPlay runs a second later.
            if (_showPrizeActive)
            {
                _showPrizeActive = false;
                _hookStartPosition = new Vector3(0, BottomUnderwaterY, 0);
                _hookEndPosition = new Vector3(0, 1228.8f, 0);
                _hookCollider = Hook.GetComponent<BoxCollider>();
                _hookCollider.enabled = false;
            }

            _question = _recognizingTaskManager.GetCorrectLetter(_indexCorrectAnswer);
            if (_recognizingTaskManager.IsNumbers)
            {
                // Rounds count down: with 5 tasks and 2 completed rounds this gives
                // round_3_numbers, and it never goes below round 1.
                int indexRound = _recognizingTaskManager.Tasks.Count - _indexCorrectAnswer;
                if (indexRound <= 0)
                {
                    indexRound = 1;
                }
                _questionSoundPath = new[]
                {
                        "Acts/Recognizing/Rounds/round_" + indexRound + "_numbers",
                        "NumbersNames/en_" + _question
                };

                // Numbers are shown with the built-in Arial font.
                Font arialFont = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
                LabelName.ambigiousFont = arialFont;
            }
            else
            {
                _questionSoundPath = new string[] { "Acts/Recognizing/Catches/catch_" + CheckPrefix(_question) };
            }

            LabelName.text = _question;
            // The fish appear and the hook moves one second after the question label is set.
            StartCoroutine(WaitPlaySound());
        }

        private IEnumerator WaitPlaySound()
        {
            yield return new WaitForSeconds(1);

            StartPlay();
        }

        private void StartPlay()
        {
            var incorrectLetters = _recognizingTaskManager.GetIncorrectLetters(_indexCorrectAnswer);
            FishesFactory.Init(incorrectLetters, _question, _recognizingTaskManager.IsNumbers, new Vector2(2048, 1536), BottomUnderwaterY);

            var durationHook = TimeSpan.FromMilliseconds(2400);
            // The hook is inactive only before its first lowering after StartLevel; later
            // lowerings start from the completion handler in HookShift. It goes from y 1024 down
            // to -500 over 2.4 seconds.
            if (!Hook.activeSelf)
            {
                HookShift(1024, _hookStartPosition.y, durationHook);
            }

            if (_startGame)
            {
                _startGame = false;
                MediaPlayer.PlaySound("Acts/Recognizing/fishing_1", false);
                float durationSound = (float)MediaPlayer.GetSoundDuration("Acts/Recognizing/fishing_1").TotalSeconds;
                // The question is spoken one second after the fishing intro ends, for example 4.2
                // seconds later if the intro lasts 3.2 seconds; a catch-button press or release
                // cancels it.
                _delayIntroCoroutine = StartCoroutine(DelayedAction(durationSound + 1, () =>
                    {
                        MediaPlayer.PlaySoundsLine(false, _questionSoundPath);
                        LockAndUnlockRepeatButton(_questionSoundPath);
                    }));
                
                TapHint.Play();
                StartCoroutine(WaitUnlockCatchFishAudio());
            }
            else if (!OptionsProvider.IsBabyMode)
            {
                MediaPlayer.PlaySoundsLine(true, _questionSoundPath);
                LockAndUnlockRepeatButton(_questionSoundPath);
            }

            // The tap hint over the catch button is set up once per page instance.
            if (!_tapHintComplete)
            {
                _tapHintComplete = true;
                InitTapHint();
            }
        }

        private IEnumerator DelayedAction(float delay, Action action)
        {
            yield return new WaitForSeconds(delay);
            action();
        }

        /// <summary>
        /// Handles the FishCatching event from FishesFactory: it attaches the fish to the hook,
        /// restarts the pull upward from the fish's height over 1.6 seconds, and scores the catch
        /// at once.
        /// </summary>
        private void FishCatching(GameObject go, string labelFish)
        {
            _catchingFish = go;

            MediaPlayer.PlaySound("Acts/Recognizing/fish_catch", true);

            _catchingFish.transform.eulerAngles = new Vector3(0, 0, -90);
            // The collider belongs to Hook, so this moves the hook itself to the fish's height;
            // the new pull starts from there.
            _hookCollider.gameObject.transform.localPosition = new Vector3(0, go.transform.localPosition.y, 0);

            // The running pull is replaced. _hookOutScene stays true, so the new shift below
            // carries the fish and its completion calls FishProcessing.
            if (_hookAnimation != null)
            {
                Destroy(_hookAnimation);
                _hookAnimation = null;
            }

            var durationHook = TimeSpan.FromMilliseconds(1600);

            _fish = _catchingFish.GetComponent<Fish>();
            _fish.AnimationX.Stop();
            _fish.AnimationY.Stop();

            _catchingLetter = labelFish;
            // The fish's skeleton animation runs three times as fast while it is lifted and is set
            // back to normal when the lift ends.
            _fish.Skeleton.timeScale = 3;
            HookShift(_hookCollider.gameObject.transform.localPosition.y, _hookEndPosition.y, durationHook,
                () =>
                {
                    _fish.Skeleton.timeScale = 1;
                });

            // Scoring happens when the fish is hooked, before the hook reaches the top.
            CorrectFish();
        }

        /// <summary>
        /// Bound to UIEventListener.onPress, which reports true on press and false on release.
        /// </summary>
        private void OnCatchButtonClick(GameObject go, bool state)
        {
            if (_waitPressedButton != null)
            {
                StopCoroutine(_waitPressedButton);
                _waitPressedButton = null;
            }

            // A new cast is allowed only on a press (not a release), when no hook animation is
            // running and the act has not ended, so repeated presses do not restart the pull.
            if (state && (_hookAnimation == null || !_hookAnimation.IsEnabled) && !_actFinished)
            {
                StopTaskHintSound();
                _hookCollider.enabled = true;
                _hookOutScene = true;
                var durationHook = TimeSpan.FromMilliseconds(2000);
                HookShift(_hookStartPosition.y, _hookEndPosition.y, durationHook);
            }

            // Any press or release cancels the delayed first question.
            if (_delayIntroCoroutine != null)
            {
                StopCoroutine(_delayIntroCoroutine);
            }
        }

        /// <summary>
        /// Moves the hook along y from `from` to `to` with a linear Storyboard. A previous hook
        /// animation is destroyed first, and the call does nothing while _showPrizeActive is set.
        /// </summary>
        private void HookShift(float from, float to, TimeSpan time, Action endAction = null)
        {
            if (_showPrizeActive)
            {
                return;
            }

            if (_hookAnimation != null)
            {
                Destroy(_hookAnimation);
                _hookAnimation = null;
            }
            // The rope sound is stopped in the Completed handler below.
            MediaPlayer.PlaySound("Acts/Recognizing/fishing_rope", 0.2f, false, true);

            Hook.transform.localPosition = new Vector3(0, from, 0);
            Hook.SetActive(true);

            _hookAnimation = gameObject.AddComponent<Storyboard>();
            var da = new DoubleAnimation
            {
                RepeatForever = false,
                AutoReverse = false,
                Duration = time,
                From = from,
                To = to,
                EasingFunction = new EasingFunction.Linear { EasingMode = EasingFunction.EasingMode.EaseIn }
            };

            da.Tick += value =>
            {
                Hook.transform.localPosition = new Vector3(0, (float)value, 0);
                if (_hookOutScene)
                {
                    FishShiftInHook(Hook.transform.localPosition);
                }
            };

            // After a pull, FishProcessing decides the outcome. The hook then drops from 1024 to
            // the bottom over 3 seconds, unless the cycle ended and the rewards page is on its
            // way.
            _hookAnimation.Completed += (sender, args) =>
            {
                if (endAction != null)
                {
                    endAction();
                }

                MediaPlayer.StopSound("Acts/Recognizing/fishing_rope");

                _hookCollider.enabled = false;
                if (_hookOutScene)
                {
                    bool levelEnd = FishProcessing();
                    _hookOutScene = false;
                    if (!levelEnd)
                    {
                        var durationHook = TimeSpan.FromMilliseconds(3000);
                        HookShift(1024, _hookStartPosition.y, durationHook);
                    }
                    else
                    {
                        _actFinished = true;
                    }

                    // A catch press stops the repeat timer, so it is started again after each
                    // pull.
                    RepeatTaskHintSound();
                }
            };

            _hookAnimation.Children.Add(da);
            _hookAnimation.Begin();
        }

        /// <summary>
        /// Settles a finished pull and returns true only when it navigates to the rewards page. A
        /// wrong fish is dropped outside baby mode; otherwise the caught fish is hidden and the
        /// round or cycle is advanced.
        /// </summary>
        private bool FishProcessing()
        {
            // Drops the wrong fish back into the water after 0.8 seconds.
            if (!OptionsProvider.IsBabyMode && _question != _catchingLetter)
            {
                StartCoroutine(IncorrectWait());
            }
            else
            {
                // An empty pull changes nothing and returns false.
                if (_catchingFish == null)
                {
                    return false;
                }

                _catchingFish.SetActive(false);
                _catchingFish = null;

                // CorrectFish has already counted the catch, so equality here means the round is
                // complete.
                if (_indexFishesPrize == _amountFishesPrize)
                {
                    _indexFishesPrize = 0;
                    foreach (var fish in FishesPrize)
                    {
                        fish.enabled = false;
                    }

                    // All rounds of the cycle are done.
                    if (_indexCorrectAnswer >= _amountCorrectAnswerCycle)
                    {
                        _indexCorrectAnswer = 0;
                        if (!IsSetFinished)
                        {
                            LockRepeatButton();
                            NavigateToRewardsPage(TimeSpan.FromSeconds(2f),3, () =>
                            {
                                // Saved progress is reset once the rewards navigation finishes.
                                OptionsProvider.RecognizingProgress = 0;
                            }, null);
                            return true;
                        }
                        // With the set already finished, play loops from the first task with no
                        // rewards.
                        StartGame();
                    }
                    else
                    {
                        StartGame();
                    }
                }
                else if (! OptionsProvider.IsBabyMode)
                {
                    // Announces how many fish are left: with 5 per round and 2 caught, it plays
                    // more_3, and numbers use their own clips for 3 and 1.
                    int progress = _amountFishesPrize - _indexFishesPrize;
                    string sound = "More/more_" + progress;
                    if (_recognizingTaskManager.IsNumbers)
                    {
                        if (progress == 3 || progress == 1)
                        {
                            sound += "_numbers";
                        }
                    }
                    MediaPlayer.PlaySound(sound, true);
                }
            }

            _catchingLetter = string.Empty;
            return false;
        }

        private void IncorrectFish()
        {
            if (_catchingFish != null)
            {
                _fish.IncorrectFishShift();
                MediaPlayer.PlaySound("Acts/Recognizing/fish_drop_in_water", false);
                _catchingFish = null;
            }
        }

        private IEnumerator IncorrectWait()
        {
            yield return new WaitForSeconds(0.8f);
            IncorrectFish();
        }

        /// <summary>
        /// Scores the fish just hooked. A match turns the next prize icon green, advances the
        /// progress bar and saves completed rounds; a mismatch plays wrong and try-again clips in
        /// letters mode outside baby mode.
        /// </summary>
        private void CorrectFish()
        {
            if (_catchingFish == null)
            {
                return;
            }
            if (_fishGreen == null)
            {
                _fishGreen = EntryPointBase.ResourcesLoader.Load<Texture2D>("Images/Recognizing/fish_cartoon_green");
            }
            if (!string.IsNullOrEmpty(_catchingLetter) && _question == _catchingLetter)
            {
                FishesPrize[_indexFishesPrize].mainTexture = _fishGreen;
                ++_indexFishesPrize;

                ++_progressBarCounter;

                if (!IsSetFinished)
                {
                    // The fraction covers the whole cycle: with 4 tasks of 3 catches, a counter of
                    // 5 fills 5/12, about 0.417.
                    ProgressBar.FillProgress(_progressBarCounter / ((float)_amountCorrectAnswerCycle * _amountFishesPrize), true);
                }

                // Finishing a round moves to the next task and saves it, so a later visit resumes
                // from that round.
                if (_indexFishesPrize == _amountFishesPrize)
                {
                    ++_indexCorrectAnswer;
                    if (!IsSetFinished)
                    {
                        OptionsProvider.RecognizingProgress = _indexCorrectAnswer;
                    }
                }

                if (!OptionsProvider.IsBabyMode)
                {
                    // The int overload of Random.Range excludes its upper bound, so the clips
                    // picked are correct1 to correct23.
                    MediaPlayer.PlaySound("Corrects/correct" + UnityEngine.Random.Range(1, AmountCorrectSounds), true);
                }
                else
                {
                    // In baby mode the caught letter's name is spoken instead.
                    MediaPlayer.PlaySound("LettersNames/" + CheckPrefix(_catchingLetter), false);
                }
            }
            else if (!OptionsProvider.IsBabyMode && !_recognizingTaskManager.IsNumbers)
            {
                MediaPlayer.PlaySoundsLine(true, new[]
                    {
                        "Wrongs/wrong_" + CheckPrefix(_catchingLetter),
                        "TryAgains/try_again_" + CheckPrefix(_question)
                });
            }
        }

        private void FishShiftInHook(Vector3 position)
        {
            if (_catchingFish == null)
            {
                return;
            }
            // Keeps the fish 50 units above the hook point while it is pulled.
            _catchingFish.transform.localPosition = new Vector2(position.x, position.y + 50f);
        }

        /// <summary>
        /// Outside the prize phase, a click on the field replays the fishing hint and the tap hint,
        /// then blocks further hints for five seconds.
        /// </summary>
        private void GameFieldClick(object sender, EventArgs eventArgs)
        {
            if (_showPrizeActive)
            {
                StartGame();
            }
            else
            {
                if (_lockCatchFishAudio)
                {
                    return;
                }

                // Swallows the one field click that follows RepeatTask.
                if (_pressedRepeatTask)
                {
                    _pressedRepeatTask = false;
                    return;
                }

                StartCoroutine(WaitUnlockCatchFishAudio());
                MediaPlayer.PlaySound("Acts/Recognizing/fishing_1", true);
                TapHint.Play();
            }
        }

        /// <summary>
        /// Blocks field-click hints for five seconds.
        /// </summary>
        private IEnumerator WaitUnlockCatchFishAudio()
        {
            _lockCatchFishAudio = true;
            yield return new WaitForSeconds(5);
            _lockCatchFishAudio = false;
        }

        /// <summary>
        /// Marks the repeat press for GameFieldClick and replays the current question from the
        /// start.
        /// </summary>
        protected override void RepeatTask()
        {
            _pressedRepeatTask = true;
            MediaPlayer.StopAllSounds();

            MediaPlayer.PlaySoundsLine(true, _questionSoundPath);

            LockAndUnlockRepeatButton(_questionSoundPath);
        }
        #endregion
    }
}
