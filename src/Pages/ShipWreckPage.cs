/*
 * Runs a two-phase coin round on a shipwreck scene. Coins carrying the current task's answers are
 * placed on shuffled spots. In the first phase a coin can be grabbed only while the flashlight
 * lights it, and it must be dropped on the trunk in answer order, where it snaps to its bottom
 * slot. Once every coin is placed, the trunk opens a second later; in the second phase each coin
 * is dragged from its slot into the trunk, which fills the progress bar. A finished round leads
 * either to the rewards page or, two seconds later, to a new task, and a shared help-sound index
 * picks the voice prompts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Input;
using Assets.FenvilorLib.Unity3D.Layout;
using Assets.FenvilorLib.Unity3D.NGUI.Input;
using Assets.FenvilorLib.Unity3D.NGUI.Layout;
using Assets.FenvilorLib.Unity3D.NGUI.ProgressTools;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using Assets.FenvilorLib.Unity3D.Timer;
using letters.Scripts.Pages.ShipWreck;
using letters.Scripts.TasksManagers;
using NGUI.Scripts.UI;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace letters.Scripts.Pages
{
    public class ShipWreckPage : LettersGamePageBase
    {
        public PointerManipulationReporter PointerManipulationReporter;
        public FlashController FlashController;
        public TrunkController TrunkController;
        public HintController HintController;
        public GameObject ContainerBubble;
        public Scaler Scaler;
        /// <summary>
        /// Coins are matched to answers by index: coin i shows answer i and owns bottom slot i, so
        /// BottomCoinsPositions and the answer list need at least as many entries as Coins.
        /// </summary>
        public List<Coin> Coins = new List<Coin>();
        public List<Transform> BottomCoinsPositions;
        /// <summary>
        /// Candidate scatter spots. InitCoins gives each coin a distinct one, so this needs at
        /// least Coins.Count entries.
        /// </summary>
        public List<Transform> EnableCoinsPositions;
        public ProgressBar ProgressBar;

        private const string LetterSoundSuffix = "_letterSound";

        /// <summary>
        /// Picks the voice line for PlayTaskSound: 1–2 are the intro instructions, 5 is praise, 6
        /// is the trunk-open line, and 8–10 are rotating praise lines.
        /// </summary>
        private int _helpSoundIndex;

        /// <summary>
        /// Successor table applied after PlayTaskSound: 1 and 2 alternate, 8→9→10→8 cycles, and
        /// values missing from it stay as they are.
        /// </summary>
        private readonly Dictionary<int, int> _nextHelpSound = new Dictionary<int, int>
        {
            {1, 2},
            {2, 1},
            {8, 9},
            {9, 10},
            {10, 8}
        };

        /// <summary>
        /// Coins dropped into the open trunk in the second phase; reaching Coins.Count completes
        /// the task.
        /// </summary>
        private int _indexCoins;
        private int _indexTask;
        /// <summary>
        /// Number of coins correctly placed in the first phase, which is also the index of the
        /// answer expected next.
        /// </summary>
        private int _activeLetterIndex;
        /// <summary>
        /// Id of the pointer holding the dragged coin; other pointers are ignored while a coin is
        /// held.
        /// </summary>
        private int _indexOfActiveTouch;
        private Coin _activeCoin;
        private List<string> _answersList = new List<string>();
        private float _scaleCoeff;
        /// <summary>
        /// Offset from the pointer to the coin at grab time, so the coin keeps its place under the
        /// finger instead of jumping to it.
        /// </summary>
        private Vector2 _dragAndDropDelta;
        /// <summary>
        /// False while coins are placed in order; true once every coin is placed and the trunk is
        /// opening or open.
        /// </summary>
        private bool _allCoinsFound;
        private ShipWreckTasksManager _shipWreckTasksManager;
        private DispatcherTimer _coinsHintTimer;

        //sounds
        private string _introInstruction = "Acts/ShipWreck/Ship/Ship_1";
        private string _flashLightInstruction = "Acts/ShipWreck/Ship/Ship_2";
        private string _firstFindTheLetter = "Acts/ShipWreck/Ship/Ship_3";
        private string _praise1 = "Acts/ShipWreck/Ship/Ship_5";
        private string _praise5 = "Acts/ShipWreck/Ship/Ship_11";

        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);

            // The cast throws if the page is paired with any other kind of tasks manager.
            _shipWreckTasksManager = (ShipWreckTasksManager) LettersGameTasksManager;

            // Numbers mode swaps every prompt path for its numbers variant and gives each coin the
            // numbers atlas, so the sprite names set in InitCoins resolve against it.
            if (_shipWreckTasksManager.IsNumbers)
            {
                _introInstruction = "Acts/ShipWreck/Ship/Ship_1_numbers";
                _flashLightInstruction = "Acts/ShipWreck/Ship/Ship_2_numbers";
                _firstFindTheLetter = "Acts/ShipWreck/Ship/Ship_3_numbers";
                _praise1 = "Acts/ShipWreck/Ship/Ship_5_Numbers";
                _praise5 = "Acts/ShipWreck/Ship/Ship_11_numbers";

                var atlas = EntryPointBase.ResourcesLoader.Load<GameObject>("Images/ShipWreck/numbers_coins/CoinsNumbersAtlas").GetComponent<UIAtlas>();
                foreach (var coin in Coins)
                {
                    coin.View.atlas = atlas;
                }
            }

            // OnNavigatedToCompleted also empties the bar for a finished set.
            ProgressBar.gameObject.SetActive(!IsSetFinished);

            _allCoinsFound = false;
            _indexTask = 0;
            // Removed again in OnNavigatedFrom; subscribing twice without leaving would handle
            // each pointer event twice.
            PointerManipulationReporter.Manipulated += OnPointerManipulation;
        }

        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();

            // Starts prompts at the intro-instruction stage.
            _helpSoundIndex = 1;

            // Uniform stage scale, used to turn screen pointer positions and coin moves into local
            // units.
            _scaleCoeff = Scaler.transform.localScale.x;
            FlashController.Init(_scaleCoeff, () =>
            {
                HintController.StopHint();
            });
            var firstCoin = Coins[0];
            // The callbacks steer the flashlight hint to half a unit below the first coin. When
            // HintController reports that hint complete, it demonstrates moving that coin from its
            // start spot to its slot.
            FlashController.StartMoveFlash(
                () =>
                {
                    var from = FlashController.View.transform.position;
                    var to = new Vector2(firstCoin.transform.position.x, firstCoin.transform.position.y - 0.5f);
                    HintController.MoveFlashToCoin(from, to, FlashController.View.transform);
                }
            );
            HintController.OnFlashHintComplete = () =>
            {
                HintController.StartMoveCoinToSlotHint(firstCoin.StartPosition, firstCoin.TargetPosition, firstCoin, () =>
                {
                    firstCoin.Up();
                },
                () =>
                {
                    firstCoin.Down();
                });
            };

            // GetNewTask must run before the blink hint and the progress bar, because it fills the
            // answer list and positions the coins.
            GetNewTask();
            InitBlinkCoinsHint();
            // One progress item per coin; for a finished set the bar is drawn and then at once
            // cleared.
            ProgressBar.ItemsCount = Coins.Count;
            ProgressBar.DrawProgressItems();

            if (IsSetFinished)
            {
                ProgressBar.ItemsCount = 0;
                ProgressBar.DestroyProgress();
            }

            BubbleFactory.InitWithLight(ContainerBubble, gameObject, 700, 20);
            // Music and the first prompt wait two seconds; OnNavigatedFrom stops this coroutine if
            // the page is left sooner.
            StartCoroutine(DelayedIntroVO());
        }

        private IEnumerator DelayedIntroVO()
        {
            yield return new WaitForSeconds(2);
            MediaPlayer.PlayBackgroundMusic("Sounds/BackgroundMusic/SnipWrecSound");
            MediaPlayer.PlayUnderwaterSound();
            PlayTaskSound();
        }

        public override void SetServiceButtons()
        {
            // Only the home button is shown, at the top left.
            LettersGameTasksManager.SetNavigationButtons(new[] { HomeButton }, gameObject.scene, Position.LeftTop);
        }

        /// <summary>
        /// Blinks the coin expected next every 10 seconds. Baby mode gets no blinking, and once
        /// every coin is placed no new timer is made.
        /// </summary>
        private void InitBlinkCoinsHint()
        {
            if (OptionsProvider.IsBabyMode || _activeLetterIndex == Coins.Count)
            {
                return;
            }

            var hintCoin = Coins[_activeLetterIndex];
            // Replaces any earlier timer, so each call leaves one blink timer of its own.
            if (_coinsHintTimer != null)
            {
                _coinsHintTimer.Stop();
                Destroy(_coinsHintTimer);
            }

            _coinsHintTimer = gameObject.AddComponent<DispatcherTimer>();
            _coinsHintTimer.Interval = TimeSpan.FromSeconds(10);
            // Each tick first rebuilds the timer for the current expected coin, then blinks
            // hintCoin, which is the coin captured when this timer was created.
            _coinsHintTimer.Tick += (sender, args) =>
                {
                    InitBlinkCoinsHint();
                    hintCoin.Blink();
                };
            _coinsHintTimer.Begin();
        }

        public override void OnNavigatedFrom()
        {
            // Unsubscribing first keeps pointer events away from the page while it leaves.
            PointerManipulationReporter.Manipulated -= OnPointerManipulation;
            // Stops a DelayedIntroVO that is still waiting.
            StopAllCoroutines();
            base.OnNavigatedFrom();
        }

        public override void OnNavigatedFromCompleted()
        {
            // Clears the bubbles set up by BubbleFactory.InitWithLight in OnNavigatedToCompleted.
            BubbleFactory.Clear();
            base.OnNavigatedFromCompleted();
        }

        protected override string GetGameName()
        {
            return "Snip Wreck";
        }

        private void OnPointerManipulation(object sender, List<Pointer> pointers)
        {
            // Only pressed or moving pointers can grab a coin; a release matters only for the
            // pointer already holding one.
            var aPointers = pointers.Where(p => p.Action == PointerActionEnum.Down || p.Action == PointerActionEnum.Move)
                .ToArray();

            if (_activeCoin == null)
            {
                // While the flashlight has focus, no coin can be grabbed.
                if (FlashController.IsFlashOnFocus)
                {
                    return;
                }

                foreach (var pointer in aPointers)
                {
                    var curP = GetScaledCentredPosition(pointer);
                    // Snapped coins are skipped, so placed coins stay put until OpenTrunk clears
                    // the flag.
                    var coin = Coins.Where(a => !a.IsSnapped)
                    .FirstOrDefault(a => a.IsNearly(curP));

                    // Set for every pointer examined; the loop stops at the pointer that grabs a
                    // coin, so that one stays tracked.
                    _indexOfActiveTouch = pointer.Id;

                    if (coin != null)
                    {
                        // Touching a coin while a hint still plays only stops the hint; this event
                        // grabs nothing.
                        if (!HintController.HintStopped)
                        {
                            HintController.StopHint();
                            return;
                        }

                        // In the first phase the coin must be lit by the flashlight; once all
                        // coins are found, any unsnapped coin can be picked up.
                        if (FlashController.CheckLightArea(coin.transform) || _allCoinsFound)
                        {
                            _activeCoin = coin;
                            // Flashlight handling is turned off while a coin is dragged and turned
                            // on again on release or on a drop into the trunk.
                            FlashController.ManipulateEnable = false;
                            _dragAndDropDelta = (Vector2) coin.transform.localPosition - curP;
                            MediaPlayer.PlaySound("Acts/ShipWreck/coinGrab");
                            _activeCoin.Up();
                            break;
                        }
                    }
                }
            }
            else
            {
                // While a coin is held, only the pointer that grabbed it is followed, and events
                // without that pointer are ignored.
                var aTouch = pointers.FirstOrDefault(p => p.Id == _indexOfActiveTouch);

                if (aTouch == null)
                {
                    return;
                }

                if (aTouch.Action == PointerActionEnum.Up)
                {
                    FlashController.ManipulateEnable = true;

                    // A first-phase release over the trunk snaps the correct answer, or any coin
                    // in baby mode. A wrong coin plays a prompt naming the dropped letter and then
                    // the expected one, and falls through to be sent back.
                    if (TrunkController.IsNearly(_activeCoin.transform) && !_allCoinsFound)
                    {
                        if (_answersList[_activeLetterIndex] == _activeCoin.Letter || OptionsProvider.IsBabyMode)
                        {
                            FlashController.ManipulateEnable = true;
                            MediaPlayer.PlaySound("Acts/ShipWreck/coin_install");
                            _activeCoin.SnapOnTargetPosition();
                            CheckCurrentTask(_activeCoin.Letter);
                            _activeCoin = null;
                            // Returning here skips the send-back below.
                            return;
                        }

                        if (!OptionsProvider.IsBabyMode)
                        {
                            var letterSound = _shipWreckTasksManager.LettersPath + CheckPrefix(_activeCoin.Letter);
                            // Letter-sounds mode uses the letter-sound variant of the find prompt;
                            // numbers mode gets no spoken prompt here, only the wrong-answer sound
                            // below.
                            if (_shipWreckTasksManager.SoundType == SoundType.letterSounds)
                            {
                                var vo = _firstFindTheLetter + LetterSoundSuffix;
                                MediaPlayer.PlaySoundsLine("Acts/ShipWreck/Ship/ship_7", letterSound, vo, GetLetter());
                            }
                            else if (!_shipWreckTasksManager.IsNumbers)
                            {
                                MediaPlayer.PlaySoundsLine("Acts/ShipWreck/Ship/ship_7", letterSound, "Acts/ShipWreck/find_the_letter", GetLetter());
                            }
                        }
                    }

                    // In numbers mode, every release that reaches this point plays the
                    // wrong-answer sound, including releases away from the trunk.
                    if (_shipWreckTasksManager.IsNumbers)
                    {
                        MediaPlayer.PlaySound("Acts/ShipWreck/Letters_treasure_Numbers_wrong", false, false);
                    }

                    // The coin goes back to StartPosition: its scattered spot in the first phase,
                    // or its bottom slot in the second, because CheckCurrentTask moves
                    // StartPosition there.
                    _activeCoin.transform.localPosition = _activeCoin.StartPosition;
                    _activeCoin.Down();
                    _activeCoin = null;
                    return;
                }

                // In the second phase a coin counts as soon as it is dragged onto its target,
                // without waiting for release.
                if (_activeCoin.IsNearlyToTargetPosition(_activeCoin.transform.localPosition, _activeCoin.TargetPosition) && _allCoinsFound)
                {
                    _activeCoin.IsSnapped = true;
                    CheckTrunk();
                    return;
                }

                // The coin follows the pointer plus the grab offset.
                _activeCoin.MoveTo(GetScaledCentredPosition(aTouch) + _dragAndDropDelta, _scaleCoeff);
            }
        }

        private Vector2 GetScaledCentredPosition(Pointer pointer)
        {
            // Converts screen pixels to stage units centred on the screen middle. For example, on
            // a 1920×1080 screen with the pointer at (1460, 540) and _scaleCoeff 2, the result is
            // ((1460−960)/2, (540−540)/2) = (250, 0).
            return ((Vector2) pointer.Position - Stretch.ScreenSize*0.5f)/_scaleCoeff;
        }

        private void GetNewTask()
        {
            // Resets the phase flag and both counters, then loads the answers for _indexTask.
            _allCoinsFound = false;
            _indexCoins = _activeLetterIndex = 0;
            _answersList = _shipWreckTasksManager.GetAnswersList(_indexTask);

            // A list of three or fewer gets one extra answer, the character after the last one, so
            // "a","b","c" becomes "a","b","c","d". char.Parse throws unless the last answer is
            // exactly one character, and an empty list throws on the index.
            if (_answersList.Count <= 3)
            {
                var last = _answersList[_answersList.Count - 1];
                var lastChar = char.Parse(last);
                lastChar++;
                last = lastChar.ToString();
                _answersList.Add(last);
            }

            // Closed trunk; OpenTrunk sets sprite 2 and OnTaskComplete sets sprite 3.
            TrunkController.SetTrunkSprite(1);
            InitCoins();

            // A value of -1 is put back to the intro stage.
            if (_helpSoundIndex == -1)
            {
                _helpSoundIndex = 1;
            }
        }

        private void InitCoins()
        {
            var enableCoinsTransforms = new List<Transform>(EnableCoinsPositions);
            // The copy is shuffled and used from the front, so EnableCoinsPositions keeps its
            // order and no two coins share a spot.
            enableCoinsTransforms.Shuffle();

            for (var i = 0; i < Coins.Count; i++)
            {
                var coinTransform = enableCoinsTransforms[0];
                // Sprite names are the answers in upper case, so "b" uses sprite "B".
                Coins[i].View.spriteName = _answersList[i].ToUpper();
                Coins[i].Letter = _answersList[i];
                Coins[i].gameObject.SetActive(true);
                Coins[i].transform.localPosition = coinTransform.localPosition;
                Coins[i].StartPosition = coinTransform.localPosition;
                Coins[i].SetTargetPosition(BottomCoinsPositions[i].localPosition);
                enableCoinsTransforms.Remove(coinTransform);
            }
        }

        /// <summary>
        /// Runs after a correct placement, while _activeCoin is still set.
        /// </summary>
        private void CheckCurrentTask(string letter)
        {
            _activeLetterIndex++;
            // The slot becomes the coin's home and the trunk its new target, ready for the second
            // phase.
            _activeCoin.StartPosition = _activeCoin.transform.localPosition;
            _activeCoin.SetTargetPosition(TrunkController.Trunk.localPosition, false);

            // The first correct placement of a task plays praise; every later one, and every
            // placement in baby mode, speaks the placed letter.
            if (_activeLetterIndex == 1 && !OptionsProvider.IsBabyMode)
            {
                MediaPlayer.PlaySound(_praise1);
            }
            else
            {
                var letterSound = _shipWreckTasksManager.LettersPath + CheckPrefix(letter);
                MediaPlayer.PlaySound(letterSound, true);
            }

            // Placing the last coin starts the trunk opening.
            if (_activeLetterIndex == Coins.Count)
            {
                OpenTrunk();
            }
        }

        private void CheckTrunk()
        {
            // Does nothing when no coin is held.
            if (_activeCoin == null)
            {
                return;
            }

            _indexCoins++;
            ProgressBar.FillProgress(_indexCoins, true);

            MediaPlayer.PlaySound("Acts/ShipWreck/coin_drop_into_chest");
            _activeCoin.gameObject.SetActive(false);
            _activeCoin = null;
            FlashController.ManipulateEnable = true;

            // The task completes only once all Coins.Count coins have been dropped.
            if (_indexCoins < Coins.Count)
            {
                return;
            }

            OnTaskComplete();
        }

        private void OpenTrunk()
        {
            // The second phase begins at once, but the trunk opens one second later.
            _allCoinsFound = true;
            // A new timer is added per call; its Tick destroys it, so the trunk opens once.
            var timer = gameObject.AddComponent<DispatcherTimer>();
            timer.Interval = TimeSpan.FromSeconds(1);
            timer.Tick += (sender, args) =>
                {
                    Destroy(timer);
                    TrunkController.SetTrunkSprite(2);
                    MediaPlayer.PlaySound("Acts/ShipWreck/chest_open");
                    MediaPlayer.PlaySound("Acts/ShipWreck/Ship/Ship_6");
                    foreach (var coin in Coins)
                    {
                        coin.DefaultDepth = 18;
                        // Clearing IsSnapped lets the grab search in OnPointerManipulation find
                        // these coins again.
                        coin.IsSnapped = false;
                    }
                    var activeCoin = Coins[0];
                    // Makes the next PlayTaskSound use the trunk-open line.
                    _helpSoundIndex = 6;
                    // The hint shows the first coin travelling from its slot to the trunk.
                    HintController.MoveCoinToTrunk(activeCoin.StartPosition, activeCoin.TargetPosition, activeCoin, () =>
                    {
                        activeCoin.Up();
                    },
                    () =>
                    {
                        activeCoin.Down();
                    });
                    _activeCoin = null;
                };
            timer.Begin();
        }

        private void OnTaskComplete()
        {
            _indexTask++;
            TrunkController.SetTrunkSprite(3);
            MediaPlayer.PlaySound("Acts/ShipWreck/chest_complete");
            // Random.Range with integers excludes its upper bound, so the next praise stage is 8
            // or 9.
            _helpSoundIndex = Random.Range(8, 10);

            // The last task of an unfinished set leads to rewards after four seconds; in every
            // other case the next task loads after two.
            if (_indexTask >= _shipWreckTasksManager.GetTasksCount() && !IsSetFinished)
            {
                NavigateToRewardsPage(TimeSpan.FromSeconds(4), 6);
            }
            else
            {
                var timer = gameObject.AddComponent<DispatcherTimer>();
                timer.Interval = TimeSpan.FromSeconds(2);
                timer.Tick += (sender, args) =>
                    {
                        Destroy(timer);
                        GetNewTask();
                    };
                timer.Begin();
            }
        }

        private void PlayTaskSound()
        {
            // Baby mode plays one fixed line and leaves the help-sound index unchanged.
            if (OptionsProvider.IsBabyMode)
            {
                MediaPlayer.PlaySoundsLine("Acts/ShipWreck/Ship/Ship_4");
                return;
            }

            //after right letter
            if (_helpSoundIndex == 5)
            {
                MediaPlayer.PlaySound(_praise1);
                return;
            }
            //treasure is open
            if (_helpSoundIndex == 6)
            {
                MediaPlayer.PlaySound("Acts/ShipWreck/Ship/Ship_6");
                return;
            }

            var letterSound = GetLetter();

            // Stages 1 and 2 play the intro, the flashlight instruction, the find prompt and then
            // the expected letter.
            if (_helpSoundIndex < 3)
            {
                var vo = _firstFindTheLetter;
                if (_shipWreckTasksManager.SoundType == SoundType.letterSounds)
                {
                    vo += LetterSoundSuffix;
                }

                MediaPlayer.PlaySoundsLine(_introInstruction, _flashLightInstruction, vo, letterSound);
            }

            // Stages 8–10 play one of three praise lines, then the find prompt and the expected
            // letter; at index 9, for example, Ship_9 plays and the index moves to 10.
            if (_helpSoundIndex > 7)
            {
                var vo = _praise5;
                if (_shipWreckTasksManager.SoundType == SoundType.letterSounds)
                {
                    vo += LetterSoundSuffix;
                }
                var praise = string.Empty;

                if (_helpSoundIndex == 8)
                {
                    praise = "Acts/ShipWreck/Ship/Ship_8";
                }
                if (_helpSoundIndex == 9)
                {
                    praise = "Acts/ShipWreck/Ship/Ship_9";
                }
                if (_helpSoundIndex == 10)
                {
                    praise = "Acts/ShipWreck/Ship/Ship_10";
                }

                MediaPlayer.PlaySoundsLine(praise, vo, letterSound);
            }

            if (_nextHelpSound.ContainsKey(_helpSoundIndex))
            {
                _helpSoundIndex = _nextHelpSound[_helpSoundIndex];
            }
        }

        private string GetLetter()
        {
            // Reads the answer expected next, so _activeLetterIndex must be below the answer
            // count.
            var letter = _answersList[_activeLetterIndex];
            return _shipWreckTasksManager.LettersPath + CheckPrefix(letter);
        }
    }
}
