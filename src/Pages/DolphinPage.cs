/*
 * Runs the dolphin letter game page. Balls are labelled with letters, a target letter is spoken,
 * and tapping a ball makes the dolphin react while BallController plays that ball's path. Correct
 * taps fill the progress bar, and reaching the win target shows a trick that counts as one
 * finished round; after the last round the game goes to the rewards page. _animationLocked gates
 * taps and the spoken-task loop: it is set while the intro and ball paths run and cleared when
 * they finish. The two OnNewTask callbacks move the game to the next set or unlock it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.HandHint.Tap;
using Assets.FenvilorLib.Unity3D.NGUI.ProgressTools;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using letters.Scripts.Pages.Dolphin;
using letters.Scripts.TasksManagers;
using NGUI.Scripts.UI;
using UnityEngine;
using Random = UnityEngine.Random;

namespace letters.Scripts.Pages
{
    public class DolphinPage : LettersGamePageBase
    {
        public DolphinController Dolphin;

        public BallController BallController;

        public UITexture TextureBg;

        public UITexture TextureDock;

        public ProgressBar ProgressBar;

        public TapHandHint TapHint;

        /// <summary>
        /// Letters still to be asked in the current set; GenerateAnswers refills it and tapped
        /// balls with those letters remove them.
        /// </summary>
        private readonly List<string> _questions = new List<string>();
        
        /// <summary>
        /// Restarts the PlayTask coroutine, so only one task-repeat loop runs from it.
        /// </summary>
        private System.Action _playTask;

        /// <summary>
        /// Correct answers in the current set; reaching WinTarget shows the trick.
        /// </summary>
        private int _indexCorrect;

        private int _questionIndex;

        /// <summary>
        /// Wrong answers since the last new set; reaching WinTarget makes the dolphin sail away and
        /// starts a new set.
        /// </summary>
        private int _indexIncorrect;

        private const int AmountIncorrectSound = 6;
        
        private int _indexIncorrectSound;

        private int _currentIntroSound;

        private int _indexTask;

        /// <summary>
        /// Correct taps on the scale of the progress fraction, two per round; it is loaded as
        /// _indexTask * 2.
        /// </summary>
        private int _correctBallsCounter;

        private int _roundsCount;

        private bool _animationLocked;

        private string _letter;

        private IEnumerator _playTaskCoroutine;

        private RepeatHint _repeatHint;

        private DolphinTaskManager _dolphinTaskManager;

        protected override void InitPage()
        {
            base.InitPage();
            _playTask = () =>
            {
                if (_playTaskCoroutine != null)
                    StopCoroutine(_playTaskCoroutine);
                _playTaskCoroutine = PlayTask();
                StartCoroutine(_playTaskCoroutine);
            };

            Dolphin.OnNewTask = ShowNewTask;
            Dolphin.OnIdle += () => InitTapHint(TimeSpan.FromSeconds(10));

            BallController.OnNewTask += () => _animationLocked = false;

            foreach (var ball in BallController.Balls) 
            {
                // The local copy gives each handler its own ball however the loop variable is
                // captured.
                var currentBall = ball;
                ball.OnClickAction += () => OnBallClick(currentBall);
            }
        }

        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);
            _dolphinTaskManager = (DolphinTaskManager) LettersGameTasksManager;
            _roundsCount = _dolphinTaskManager.GetRoundsCount();
            _indexTask = OptionsProvider.DolphinProgress;
            // Resumes saved progress; for example, 3 finished rounds start the counter at 6.
            _correctBallsCounter = _indexTask*2;
            MediaPlayer.PlayUnderwaterSound();
            _indexCorrect = _indexIncorrect = 0;
            LoadBackground();
        }

        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();

            ProgressBar.ItemsCount = _roundsCount;
            ProgressBar.DrawProgressItems();
            if (!IsSetFinished)
                ProgressBar.FillProgress(OptionsProvider.DolphinProgress, false);
            else
            {
                ProgressBar.ItemsCount = 0;
                ProgressBar.DestroyProgress();
            }

            // The set is built first so _letter is set when InitTapHint looks up its ball. Taps
            // stay locked until PlayIntro finishes the intro sound.
            ShowNewTask();
            Dolphin.Init();
            _animationLocked = true;
            StartCoroutine(PlayIntro());
            InitTapHint(TimeSpan.FromSeconds(10));
        }

        public override void OnNavigatedFromCompleted()
        {
            StopAllCoroutines();
            StopTapHint();

            UnloadTexture();
            base.OnNavigatedFromCompleted();
        }

        protected override string GetGameName()
        {
            return "Dolphin";
        }

        /// <summary>
        /// Creates at most one repeating hint. The target ball is looked up once here from the
        /// current _letter and reused on every repeat until StopTapHint clears the hint.
        /// </summary>
        private void InitTapHint(TimeSpan firstInterval)
        {
            if (_repeatHint != null)
                return;

            var ball = BallController.GetCorrectBallTransform(_letter);

            _repeatHint = new RepeatHint(gameObject, firstInterval, TimeSpan.FromSeconds(5), 100, () =>
            {
                // The hand moves from 0.2 units below the ball up to the ball over half a second.
                TapHint.Init(ball.position - new Vector3(0f, 0.2f), ball.position, TimeSpan.FromSeconds(0.5), false);
                TapHint.Play();
                return TimeSpan.FromSeconds(5);
            });

            _repeatHint.StartWithFirstInterval(firstInterval);
        }

        private void StopTapHint()
        {
            if (_repeatHint == null)
                return;

            _repeatHint.Stop();
            _repeatHint = null;
            TapHint.Stop();
        }

        private void OnBallClick(Ball ball)
        {
            // Taps are ignored while a path or intro holds the lock or while the dolphin is not in
            // its idle loop.
            if (_animationLocked || !Dolphin.IsIdle) return;

            StopTapHint();

            ball.Shadow.SetActive(false);
            _animationLocked = true;
            StopRepeatTask();

            if (CheckLetter(ball.Label.text))
            {
                _correctBallsCounter += 1;
                LockRepeatButton();
                if (!IsSetFinished)
                    ProgressBar.FillProgress((float) _correctBallsCounter/(_roundsCount*2));

                // True when this answer reaches WinTarget or no questions remain; only then does a
                // round count.
                var trick = ShowTrick();
                if (trick)
                {
                    _indexTask += 1;
                    if (!IsSetFinished)
                        OptionsProvider.DolphinProgress = _indexTask;
                    // After the last round, the next OnNewTask goes to the rewards page instead of
                    // a new set and then restores ShowNewTask. The early return keeps the dolphin
                    // from getting a second Yes.
                    if (_indexTask >= _roundsCount && !IsSetFinished)
                    {
                        _indexTask = 0;
                        Dolphin.OnNewTask = () =>
                        {
                            OptionsProvider.DolphinProgress = 0;
                            NavigateToRewardsPage(TimeSpan.FromSeconds(1.5), 7, null, null);
                            Dolphin.OnNewTask = ShowNewTask;
                        };
                        Dolphin.Yes(true);
                        SetOnBallReadyAction(ball);
                        BallController.Init(ball, true);
                        return;
                    }
                }
                else
                {
                    // Without a trick, a new letter is picked from the remaining questions of the
                    // same set.
                    NewQuestion();
                }
                Dolphin.Yes(trick);
                SetOnBallReadyAction(ball);
                BallController.Init(ball, true);
            }
            else
            {
                PlayIncorrect();
                // Cleared so the wrong ball is never attached to the dolphin and every step of its
                // path moves visibly.
                BallController.OnBallReadyAction = null;
                // NewQuestion(true) returns false once wrong answers reach WinTarget or no
                // questions remain. The dolphin then sails away and OnNewTask starts a new set;
                // otherwise it returns to idle and the task is spoken again.
                Dolphin.No(NewQuestion(true));
                BallController.Init(ball, false);
            }
        }

        private void SetOnBallReadyAction(Ball ball)
        {
            BallController.OnBallReadyAction = () =>
                                                   {
                                                       ball.ObjShift.transform.parent = Dolphin.BallBoneTransform;
                                                       ball.ObjShift.transform.localPosition = Vector3.zero;
                                                   };
        }

        private void LoadBackground()
        {
            TextureBg.mainTexture = EntryPointBase.ResourcesLoader.Load<Texture>("Images/BG/Full/activity_8_back");
            TextureDock.mainTexture = EntryPointBase.ResourcesLoader.Load<Texture>("Images/Dolphin/activity_8_back_dock");
        }

		private void UnloadTexture()
		{
		    EntryPointBase.ResourcesLoader.Unload(TextureBg.mainTexture);
		    EntryPointBase.ResourcesLoader.Unload(TextureDock.mainTexture);
		}

        /// <summary>
        /// Asks for half the ball count rounded up (5 balls give 3) and shuffles the result.
        /// ShowNewTask reads one entry per ball, so the list must have at least as many entries as
        /// there are balls. The question list is refilled from the task manager's Questions.
        /// </summary>
        private List<string> GenerateAnswers()
        {
            _questions.Clear();
            var amountAnswers = (BallController.Balls.Count + 1)/2;
            var answers = new List<string>(_dolphinTaskManager.GetAnswers(amountAnswers));
            answers.Shuffle();
            _questions.AddRange(_dolphinTaskManager.Questions);
            return answers;
        }

        private bool ShowTrick()
        {
            if (_playTaskCoroutine != null)
                StopCoroutine(_playTaskCoroutine);

            _indexCorrect += 1;
            return _indexCorrect == _dolphinTaskManager.WinTarget || _questions.Count == 0;
        }

        private void ShowNewTask()
        {
            // Reset only when the count reached WinTarget, so a set that ended by running out of
            // questions carries its count into the next set.
            if (_indexCorrect == _dolphinTaskManager.WinTarget)
                _indexCorrect = 0;
            _indexIncorrect = 0;

            var letters = GenerateAnswers();
            for (var i = 0; i < BallController.Balls.Count; i++)
                BallController.Balls[i].Init(letters[i]);

            NewQuestion();
        }

        private bool CheckLetter(string letter)
        {
            // In baby mode every tap is correct and the tapped letter's name is spoken. The tapped
            // letter is removed from the remaining questions whether or not it was the answer, one
            // occurrence at most.
            var equal = OptionsProvider.IsBabyMode || letter == _letter;
            if (OptionsProvider.IsBabyMode)
                MediaPlayer.PlaySound("LettersNames/" + CheckPrefix(letter.ToLower()));
            for (var i = 0; i < _questions.Count; i++)
            {
                if (_questions[i] != letter) continue;
                _questions.RemoveAt(i);
                break;
            }
            return equal;
        }

        private void StopRepeatTask()
        {
            if (_playTaskCoroutine != null)
            StopCoroutine(_playTaskCoroutine);
        }

        private bool NewQuestion(bool incorrect = false)
        {
            if (incorrect)
            {
                _indexIncorrect += 1;
                if (_indexIncorrect == _dolphinTaskManager.WinTarget || _questions.Count == 0)
                {
                    _indexIncorrect = 0;
                    return false;
                }

                _playTask();
            }
            else
            {
                // Picks uniformly among the remaining questions and so needs _questions to be
                // non-empty.
                _questionIndex = Random.Range(0, _questions.Count);
                _letter = _questions[_questionIndex];

                _playTask();
            }

            return true;
        }

        private void PlayIncorrect()
        {
            // Cycles Incorrect_0 to Incorrect_5, then starts again at 0.
            if (_indexIncorrectSound >= AmountIncorrectSound)
                _indexIncorrectSound = 0;

            MediaPlayer.PlaySound("Acts/Dolphin/Incorrects/Incorrect_" + _indexIncorrectSound);
            _indexIncorrectSound += 1;
        }
        
        private IEnumerator PlayIntro()
        {
            // Each visit plays the next intro from 1 to 4 and wraps after 4; baby mode always
            // plays intro 2.
            _currentIntroSound += 1;
            if (_currentIntroSound > 4)
                _currentIntroSound = 1;

            yield return new WaitForSeconds(2);
            var soundPath = "Acts/Dolphin/Dolphin_Intro" + (OptionsProvider.IsBabyMode ? 2 : _currentIntroSound);
            if (_dolphinTaskManager.IsNumbers)
                soundPath += SoundName.NumbersTypePrefix;
            MediaPlayer.PlaySound(soundPath);
            // Waits for the sound's length, then unlocks taps; for example, a 3500 ms sound waits
            // 3.5 s.
            yield return new WaitForSeconds((float)MediaPlayer.GetSoundDuration(soundPath).TotalMilliseconds / 1000);
            _animationLocked = false;
        }

        /// <summary>
        /// Runs until stopped. After 1.5 s it speaks the task, then repeats every 9 s while
        /// unlocked and polls every 0.5 s while locked; it does not speak while the repeat button's
        /// sound is playing.
        /// </summary>
        private IEnumerator PlayTask()
        {
            yield return new WaitForSeconds(1.5f);

            while (true)
            {
                if (!_animationLocked)
                {
                    if (!IsRepeatButtonPlaying)
                        RepeatTask();

                    yield return new WaitForSeconds(9f);
                }
                else
                    yield return new WaitForSeconds(0.5f);
            }
        }

        /// <summary>
        /// Numbers mode speaks only the number, and letters mode speaks the case cue then the
        /// letter name; in baby mode with letters nothing is spoken.
        /// </summary>
        protected override void RepeatTask()
        {
            if (_dolphinTaskManager.IsNumbers)
            {
                var numberSound = "NumbersNames/en_" + _letter;
                MediaPlayer.PlaySoundsLine(numberSound);
                LockAndUnlockRepeatButton(new[] { numberSound });
            }
            else if (!OptionsProvider.IsBabyMode)
            {
                var soundName = "alphabet/";
                // Any _letter that ToUpper leaves unchanged counts as upper case.
                soundName += _letter.ToUpper() == _letter ? "upper" : "lower";
                string[] sounds = { soundName, "LettersNames/" + CheckPrefix(_letter.ToLower()) };
                MediaPlayer.PlaySoundsLine(sounds);
                LockAndUnlockRepeatButton(sounds);
            }
        }
    }
}
