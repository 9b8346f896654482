/*
 * Runs a find-the-letter round: it picks a word containing one of the current set's letters, lays
 * the word out as tappable labels that swim in, and asks the child to tap every occurrence of the
 * asked letter. OnNavigatedTo prepares the shuffled word pool, the letters still to ask and the
 * saved progress, and OnNavigatedToCompleted builds the first word. CreateWord asks GetNextAnswer
 * for a letter and word pair, then CreateWordLetters builds the labels and starts the swim-in,
 * whose completion callback either presents the question or, once _showNextWord is set, calls
 * ShowRewardOrNextWord. Taps go through OnLettersClick to CorrectAnswer or IncorrectAnswer, which
 * update the counters and saved progress. A looping timer replays the question and a tap hint
 * points at an unfound letter; both are torn down when the page is left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using Assets.FenvilorLib.Unity3D.HandHint.Tap;
using Assets.FenvilorLib.Unity3D.Pages;
using Assets.FenvilorLib.Unity3D.Timer;
using letters.Scripts.Pages.Identifying;
using NGUI.Scripts.UI;
using UnityEngine;
using Random = UnityEngine.Random;

namespace letters.Scripts.Pages
{
    public class IdentifyingPage : LettersGamePageBase
    {
        public IdentifyingAnimations Animations;
        public UITexture Background;
        public GameObject ContainerBubble;
        public Assets.FenvilorLib.Unity3D.NGUI.ProgressTools.ProgressBar ProgressBar;
        public UILabel Letter;
        public TapHandHint TapHint; //Рука
        /// <summary>
        /// When true, letters are compared case-sensitively and GetNextAnswer skips letters present
        /// in both cases in a word; OnNavigatedTo resets it to false on every visit.
        /// </summary>
        public bool CheckLetterRegister;

        /// <summary>
        /// Set by CorrectAnswer after the last occurrence is found; the LettersSwim completion
        /// callback reads and clears it to move on instead of presenting the question again.
        /// </summary>
        private bool _showNextWord = false;
        /// <summary>
        /// The asked letter as a one-character string, lower-cased unless CheckLetterRegister; it
        /// also forms the sound paths such as "find_" plus the letter.
        /// </summary>
        private string _question;
        /// <summary>
        /// Alternates between -1 and 1 on each CreateWord and sets the side the cat, letters and
        /// container come from.
        /// </summary>
        private int _wordDirection;
        private float _offset;
        private int _amountLetters;
        /// <summary>
        /// How many times the asked letter occurs in the current word; _indexQuestionsLetters
        /// counts how many of them have been found.
        /// </summary>
        private int _amountQuestionsLetters;
        /// <summary>
        /// Number of completed passes through the letter set, saved as IdentifyingProgress while
        /// the set is unfinished.
        /// </summary>
        private int _amountCorrectAnswer;
        private int _indexQuestionsLetters;
        /// <summary>
        /// Words not yet used in this pass; GetNextAnswer removes each chosen word, and
        /// CorrectAnswer refills the pool when a pass completes.
        /// </summary>
        private List<string> _words;
        private string _word;
        /// <summary>
        /// Letters not yet asked in this pass, with one entry removed per word shown.
        /// </summary>
        private List<char> _lettersList;
        private readonly List<char> _letters;
        /// <summary>
        /// Label objects already accepted, so tapping a found letter again only replays the
        /// remaining-count sound.
        /// </summary>
        private readonly List<GameObject> _answer;
        private readonly List<UILabel> _labelList;
        /// <summary>
        /// Indexed by Animations.ShellImage - 1, so ShellImage must be 1 or 2; the x value is
        /// mirrored when words come from the other side.
        /// </summary>
        private readonly List<Vector3> _containerLettersPosition;
        /// <summary>
        /// Incremented once per newly found occurrence; each time it reaches a multiple of the
        /// set's letter count, a pass is complete.
        /// </summary>
        private int _letterSetCounter;
        /// <summary>
        /// Grows with _letterSetCounter but starts from saved progress, so the bar continues where
        /// a previous visit stopped.
        /// </summary>
        private int _progressBarCounter;
        private RepeatHint _repeatHint;
        private DispatcherTimer _timer;
        private const int NeedToReward = 3;
        private letters.Scripts.TasksManagers.IdentifyingTaskManager _identifyingTaskManager;

        public IdentifyingPage()
        {
            _words = new List<string>();
            _lettersList = new List<char>();
            _letters = new List<char>();
            _answer = new List<GameObject>();
            _labelList = new List<UILabel>();
            _containerLettersPosition = new List<Vector3>
            {
                new Vector3(-220, -185, 0),
                new Vector3(-410, -150, 0)
            };
        }

        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);
            // The cast throws InvalidCastException unless the assigned tasks manager is an
            // IdentifyingTaskManager.
            _identifyingTaskManager = (letters.Scripts.TasksManagers.IdentifyingTaskManager)LettersGameTasksManager;
            Animations.Init();
            BubbleFactory.Init(ContainerBubble, gameObject, 600, 20);
            // The shared list is shuffled in place and then copied, so removing used words from
            // _words leaves Words.AllWords whole.
            Words.AllWords.Shuffle();
            _words = new List<string>(Words.AllWords);
            // Starts at -1 so the first CreateWord places the letters on the left and then flips
            // the direction to 1.
            _wordDirection = -1;
            Background.mainTexture = EntryPointBase.ResourcesLoader.Load<Texture>("Images/BG/activity_4_back");
            Background.depth = 0;
            Background.width = 2048;
            Background.height = 1536;
            _lettersList = new List<char>(_identifyingTaskManager.GetLettersList());
            _letterSetCounter = 0;
            CheckLetterRegister = false;

            // A finished set starts from zero and later loses its progress bar; otherwise play
            // resumes from the saved pass count, e.g. 2 passes with 5 letters gives a counter of
            // 10, or 10/15 of the bar.
            if (IsSetFinished)
            {
                _amountCorrectAnswer = _progressBarCounter = 0;
            }
            else
            {
                _amountCorrectAnswer = OptionsProvider.IdentifyingProgress;
                _progressBarCounter = _amountCorrectAnswer * _lettersList.Count;
            }

            MediaPlayer.PlayUnderwaterSound();
        }

        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();
            // The first word is built before the bar is drawn.
            CreateWord();
            ProgressBar.ItemsCount = NeedToReward;
            ProgressBar.DrawProgressItems();

            // Only an unfinished set shows progress, filled from the saved pass count; a finished
            // set has its bar items removed.
            if (!IsSetFinished)
            {
                ProgressBar.FillProgress(OptionsProvider.IdentifyingProgress, false);
            }
            else
            {
                ProgressBar.ItemsCount = 0;
                ProgressBar.DestroyProgress();
            }
        }

        /// <summary>
        /// Stops the hint, destroys the label clones built by CreateWordLetters, stops coroutines
        /// and unloads the background texture loaded in OnNavigatedTo before the base page cleans
        /// up sound.
        /// </summary>
        public override void OnNavigatedFrom()
        {
            if (_repeatHint != null)
            {
                _repeatHint.Stop();
            }
            foreach (var label in _labelList)
            {
                Destroy(label.gameObject);
            }
            _labelList.Clear();
            StopAllCoroutines();
            EntryPointBase.ResourcesLoader.Unload(Background.mainTexture);
            base.OnNavigatedFrom();
        }

        protected override string GetGameName()
        {
            return "Identifying";
        }

        public override void OnNavigatedFromCompleted()
        {
            // The bubble timer is stopped before the factory is cleared.
            if (BubbleFactory.TimerBubbles != null)
            {
                BubbleFactory.TimerBubbles.Stop();
            }
            Animations.UnloadResources();
            BubbleFactory.Clear();
            base.OnNavigatedFromCompleted();
        }

        /// <summary>
        /// The hint first fires after delay seconds and then again after each returned delay,
        /// moving the hand from 0.2 units down-left of the target onto it over half a second; a
        /// destroyed or null target makes the tick do nothing.
        /// </summary>
        private void InitTapHint(Transform tr, double delay = 5.0d)
        {
            _repeatHint = new RepeatHint(gameObject, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(delay), 100, () =>
            {
                if (tr != null)
                {
                    TapHint.Init(tr.position - new Vector3(0.2f, 0.2f), tr.position, TimeSpan.FromSeconds(0.5), false);
                    TapHint.Play();
                }
                return TimeSpan.FromSeconds(delay);
            });
            _repeatHint.StartWithFirstInterval(TimeSpan.FromSeconds(delay));
        }

        /// <summary>
        /// Replaces any previous timer with one that replays the "find" sound every 10 seconds; the
        /// sound path reads _question at tick time, so it follows whatever letter is asked then.
        /// </summary>
        private void RepeatQuestion()
        {
            if (_timer != null)
            {
                Destroy(_timer);
            }
            _timer = gameObject.AddComponent<DispatcherTimer>();
            _timer.Interval = TimeSpan.FromSeconds(10);
            _timer.DestroyOnDisable = true;
            _timer.StopOnDisable = true;
            _timer.Tick += (sender, args) =>
            {
                MediaPlayer.PlaySound("Acts/Identifying/Finds/find_" + _question, false);
            };
            _timer.Stop();
            _timer.Begin();
            _timer.IsLooped = true;
        }

        /// <summary>
        /// The RepeatHint object itself is kept, so a later InitTapHint replaces it.
        /// </summary>
        private void StopTapHint()
        {
            if (_repeatHint != null)
            {
                Destroy(_repeatHint.Timer);
                _repeatHint.Stop();
                TapHint.Stop();
            }
        }

        /// <summary>
        /// Clearing the field lets the next RepeatQuestion call skip destroying a timer that is
        /// already gone.
        /// </summary>
        private void StopRepeatQuestion()
        {
            if (_timer != null)
            {
                Destroy(_timer);
                _timer = null;
            }
        }

        /// <summary>
        /// The reward page opens only after NeedToReward passes on an unfinished set, resetting
        /// saved progress to 0 and passing activity index 5; on a finished set the counter just
        /// restarts and play goes on.
        /// </summary>
        private void ShowRewardOrNextWord()
        {
            if (_amountCorrectAnswer >= NeedToReward)
            {
                _amountCorrectAnswer = 0;

                if (!IsSetFinished)
                {
                    StopRepeatQuestion();
                    StopTapHint();
                    OptionsProvider.IdentifyingProgress = 0;
                    NavigateToRewardsPage(TimeSpan.Zero, 5);
                    return;
                }
            }
            CreateWord();
        }

        /// <summary>
        /// Reads the ShellImage set by LoadCat, so LoadCat must run first.
        /// </summary>
        private void CreateWord()
        {
            Animations.LoadCat(_wordDirection);
            Animations.AnimationLettersCompleted = false;
            var pos = _containerLettersPosition[Animations.ShellImage - 1];
            // Trace from the start: the direction is -1, so the letters sit at (-220, -185); the
            // direction then flips to 1 and the container waits one screen width to the right.
            Animations.ContainerLetters.transform.localPosition = _wordDirection == 1 ? new Vector3(-pos.x, pos.y, 0) : pos;
            _wordDirection = _wordDirection*-1;
            Animations.ContainerElement.transform.localPosition = new Vector3(_wordDirection * Screen.width, 0, 0);
            var nextAnswer = GetNextAnswer();
            // No word left for the letters: GetNextAnswer has already gone back.
            if (nextAnswer.Value == null)
            {
                return;
            }
            _word = nextAnswer.Value;
            // The letter key is turned into a string, which is how _question is compared with
            // label texts.
            _question = nextAnswer.Key.ToString();

            Debug.Log("# Find letter: " + _question);

            CreateWordLetters();
        }

        /// <summary>
        /// Scans the remaining words in order and returns the first character whose compared form
        /// is still in _lettersList, removing both the word and the letter so neither repeats in
        /// this pass. In baby mode a word is skipped for that letter unless its lower-case form
        /// occurs exactly once; for example, with 'b' available, "Bob" is passed over. If nothing
        /// matches, it logs, navigates back and returns a default pair whose null Value CreateWord
        /// checks.
        /// </summary>
        private KeyValuePair<char, string> GetNextAnswer()
        {
            foreach (var word in _words)
            {
                foreach (var letter in word)
                {
                    char currentLetter;
                    if (CheckLetterRegister)
                    {
                        currentLetter = letter;
                        if (PresentLetterInBothCases(currentLetter, word))
                        {
                            continue;
                        }
                    }
                    else
                    {
                        currentLetter = char.ToLower(letter);
                    }

                    if (_lettersList.Contains(currentLetter))
                    {
                        if (OptionsProvider.IsBabyMode)
                        {
                            if (word.Count(x => string.Equals(x.ToString().ToLower(), currentLetter.ToString())) != 1)
                            {
                                continue;
                            }
                        }
                        _words.Remove(word);
                        _lettersList.Remove(currentLetter);
                        return new KeyValuePair<char, string>(currentLetter, word);
                    }
                }
            }

            Debug.LogError("ERROR : Identifying page - letters not found (" + new string(_lettersList.ToArray()) + ")");
            EntryPointBase.NavigationController.GoBack();
            return new KeyValuePair<char, string>() ;
        }

        /// <summary>
        /// True only when both forms appear, e.g. "Aa" for 'a'; a caseless character has equal
        /// upper and lower forms, so it counts as present in both whenever it occurs.
        /// </summary>
        private bool PresentLetterInBothCases(char currentLetter, string word)
        {
            return word.Contains(char.ToUpper(currentLetter)) && word.Contains(char.ToLower(currentLetter));
        }

        /// <summary>
        /// The first loop measures each character by setting it on the template label and summing
        /// the widths, and counts the occurrences of the asked letter.
        /// </summary>
        private void CreateWordLetters()
        {
            var containerWidth = 0f;
            var previousLetterWidth = 0f;
            _amountQuestionsLetters = 0;
            _indexQuestionsLetters = 0;
            Animations.AnimationLettersCompleted = false;
            _showNextWord = false;

            foreach (var label in _labelList)
            {
                Destroy(label.gameObject);
            }

            _labelList.Clear();
            _amountLetters = _word.Length;
            _letters.Clear();

            for (var i = 0; i < _amountLetters; i++)
            {
                if ((CheckLetterRegister ? _word[i] : char.ToLower(_word[i])).ToString() == _question)
                {
                    _amountQuestionsLetters++;
                }

                _letters.Add(_word[i]);
                Letter.text = _letters[i].ToString();
                containerWidth = containerWidth + Letter.width;
            }

            // The gaps take 15 percent of the total width split over the spaces between letters,
            // e.g. four letters 300 wide give an offset of 15 and a container width of 359, so the
            // layout starts at x = -179.5.
            _offset = containerWidth * 0.15f / (_amountLetters - 1);
            containerWidth = containerWidth + _offset * _amountLetters - 1;
            var currentPos = new Vector3(-(containerWidth / 2 + previousLetterWidth / 2), 0, 0);

            for (var i = 0; i < _amountLetters; i++)
            {
                _labelList.Add(Instantiate(Letter));
                var letter = _labelList[i];
                letter.transform.parent = Animations.ContainerLetters.transform;
                letter.transform.localScale = Letter.transform.localScale;
                letter.text = _word[i].ToString();
                var boxCollider = letter.gameObject.GetComponent<BoxCollider>();
                boxCollider.size = new Vector2(letter.width, letter.height);
                currentPos = new Vector3(currentPos.x, 0);
                // previousLetterWidth holds half the previous label's width, so each center sits
                // half the previous width, the offset and half its own width past the last one; a
                // first letter 75 wide in the example lands at -127.
                currentPos = currentPos + new Vector3(previousLetterWidth + _offset + letter.width / 2f, 0, 0);
                letter.transform.localPosition = currentPos;
                letter.enabled = true;
                previousLetterWidth = _labelList[i].width / 2f;
                var simpleClickableButton = letter.GetComponent<UIButtonSimpleBase>();
                // Taps are ignored until the animations mark the letters as arrived.
                simpleClickableButton.Click += (sender, args) =>
                {
                    if (Animations.AnimationLettersCompleted)
                        OnLettersClick(letter);
                };
            }

            MediaPlayer.PlaySound("Acts/Identifying/diver_swim_in", false);
            Animations.LettersSwim(_wordDirection, () =>
            {
                if (_showNextWord)
                {
                    _showNextWord = false;
                    ShowRewardOrNextWord();
                }
                else
                {
                    // After the container shows the letter, the repeat button stays locked for the
                    // question's length; outside baby mode the question is spoken, the repeat
                    // timer starts and the hint points at the first matching label not yet green.
                    Animations.ContainerAnimation(true, CheckPrefix(_question), _wordDirection, () =>
                    {
                        LockAndUnlockRepeatButton("Acts/Identifying/Finds/find_" + _question);
                        if (!OptionsProvider.IsBabyMode)
                        {
                            MediaPlayer.PlaySound("Acts/Identifying/Finds/find_" + _question, false);
                            RepeatQuestion();
                            var tr = CheckLetterRegister
                                ? _labelList.Find(a => a.text == _question && a.color != Color.green)
                                : _labelList.Find(a => a.text.ToLower() == _question && a.color != Color.green);

                            InitTapHint(tr.transform, 5d);
                        }
                    });
                }
            });

            // In baby mode every matching label is marked green in advance and gets a tap hint,
            // and each call replaces the previous hint.
            if (OptionsProvider.IsBabyMode)
            {
                foreach (var label in _labelList)
                {
                    if (label.text.ToLower() == _question)
                    {
                        label.color = Color.green;
                        label.effectStyle = UILabel.Effect.Outline;
                        label.effectDistance = new Vector2(4, 4);
                        label.effectColor = Color.white;
                        InitTapHint(label.transform, 5d);
                    }
                }
            }
        }

        /// <summary>
        /// Outside baby mode, any tap restarts the 10-second repeat timer; wrong taps do nothing in
        /// baby mode.
        /// </summary>
        private void OnLettersClick(UILabel letter)
        {
            var str = CheckLetterRegister ? letter.text : letter.text.ToLower();
            if (_question == str)
            {
                StopTapHint();

                if (!OptionsProvider.IsBabyMode)
                {
                    StopRepeatQuestion();
                    RepeatQuestion();
                }

                CorrectAnswer(letter);
            }
            else
            {
                if (!OptionsProvider.IsBabyMode)
                {
                    IncorrectAnswer(letter);
                    StopRepeatQuestion();
                    RepeatQuestion();
                }
            }
        }

        /// <summary>
        /// A label already in _answer only replays the remaining-count sound; a new one moves the
        /// hint to the next unfound match (if any), advances all counters and may finish the word
        /// or the pass.
        /// </summary>
        private void CorrectAnswer(UILabel letter)
        {
            var wordLetter = letter.GetComponent<Letter>();
            wordLetter.CorrectAnimation(letter);
            letter.color = Color.green;
            letter.effectStyle = UILabel.Effect.Outline;
            letter.effectDistance = new Vector2(4, 4);
            letter.effectColor = Color.white;

            if (_answer.Any(answer => answer == letter.gameObject))
            {
                MediaPlayer.PlaySoundsLine("More/more_" + (_amountQuestionsLetters - _indexQuestionsLetters));
            }
            else
            {
                var tr = CheckLetterRegister
                    ? _labelList.Find(a => a.text == _question && a.color != Color.green)
                    : _labelList.Find(a => a.text.ToLower() == _question && a.color != Color.green);

                if (tr != null)
                {
                    InitTapHint(tr.transform);
                }

                _answer.Add(letter.gameObject);
                _indexQuestionsLetters++;
                _letterSetCounter++;
                _progressBarCounter++;
                var defaultLettersList = _identifyingTaskManager.GetLettersList();

                if (!IsSetFinished)
                {
                    // The bar shows found letters against NeedToReward passes, e.g. 7 found with 5
                    // letters gives 7/15.
                    ProgressBar.FillProgress((float)_progressBarCounter / (NeedToReward * defaultLettersList.Count), true);
                }

                // A completed pass refills both pools from the full set and saves the pass count.
                if (_letterSetCounter % defaultLettersList.Count == 0)
                {
                    Words.AllWords.Shuffle();
                    _words = new List<string>(Words.AllWords);
                    _lettersList = new List<char>(defaultLettersList);
                    _amountCorrectAnswer++;

                    if (!IsSetFinished)
                    {
                        OptionsProvider.IdentifyingProgress = _amountCorrectAnswer;
                    }
                }

                if (_indexQuestionsLetters >= _amountQuestionsLetters)
                {
                    if (OptionsProvider.IsBabyMode)
                    {
                        MediaPlayer.PlaySound("LettersNames/" + CheckPrefix(_question), false);
                    }
                    else
                    {
                        // Random.Range with integers excludes its maximum, so one of correct1 to
                        // correct23 is played.
                        MediaPlayer.PlaySound("Corrects/correct" + Random.Range(1, 24), true);
                    }
                    LockRepeatButton();
                    _showNextWord = true;
                    Animations.AnimationLettersCompleted = false;
                    Animations.ContainerAnimation(false, CheckPrefix(_question), _wordDirection, () =>
                    {
                        MediaPlayer.PlaySound("Acts/Identifying/Finds/find_" + _question, false);
                    });
                }
                else
                {
                    // The sound names the occurrences still to find, e.g. 3 in the word with 1
                    // found plays "more_2".
                    MediaPlayer.PlaySound("More/more_" + (_amountQuestionsLetters - _indexQuestionsLetters));
                }
            }
        }

        /// <summary>
        /// The wrong-letter and try-again sounds play in sequence, and the repeat button stays
        /// locked for their combined length.
        /// </summary>
        private void IncorrectAnswer(UILabel letter)
        {
            MediaPlayer.StopAllSounds();

            var sounds = new[] { "Wrongs/wrong_" + CheckPrefix(letter.text), "TryAgains/try_again_" + CheckPrefix(_question) };

            MediaPlayer.PlaySoundsLine(sounds);

            LockAndUnlockRepeatButton(sounds);

            letter.color = Color.red;
            var wordLetter = letter.GetComponent<Letter>();
            wordLetter.IncorrectAnimation(letter);
        }

        /// <summary>
        /// Wired to the repeat button by SetServiceButtons in the base page.
        /// </summary>
        protected override void RepeatTask()
        {
            var sound = "Acts/Identifying/Finds/find_" + _question;
            MediaPlayer.PlaySound(sound);

            LockAndUnlockRepeatButton(sound);
        }
    }
}
