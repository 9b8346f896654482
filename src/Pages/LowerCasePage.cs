/*
 * Runs the raft-building game, in which five letter timbers are dragged onto a raft and each
 * finished raft advances saved progress. Navigation sets up input and the progress bar, then
 * PrepareNewTask and InitTimbersAndRaft build a round. OnPointerManipulation picks up, drags and
 * drops timbers, and CheckTimber snaps them through RaftController. After the fifth snap the cat
 * animation starts; the cat's Complete event updates progress and sends the raft off. The raft's
 * WaitNewLevel then starts PauseNewLevel, which opens the rewards page or builds the next round. A
 * repeating drag hint points at a free timber.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.HandHint.Drag;
using Assets.FenvilorLib.Unity3D.Input;
using Assets.FenvilorLib.Unity3D.NGUI.Input;
using Assets.FenvilorLib.Unity3D.NGUI.ProgressTools;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using letters.Scripts.Pages.LowerCase;
using letters.Scripts.TasksManagers;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace letters.Scripts.Pages
{
    public class LowerCasePage : LettersGamePageBase
    {
        public PointerManipulationReporter PointerManipulationReporter;
        public UIPanel Panel;
        public RaftController RaftController;
        public RaftAnimation RaftAnimation;
        public Timber LogPrefab;
        public Transform ContainerParts;
        public LowerCaseCat Cat;
        public Vector2[] PositionsPart;
        public ProgressBar ProgressBar;
        public DragHandHint DragHint;
        /// <summary>
        /// Rounds per reward. InitPage sets it to 3 whatever the serialized value is.
        /// </summary>
        public int IndexForShow = 3;
        private const int AmountParts = 5;

        private int _indexTask;
        /// <summary>
        /// Timbers snapped on the current raft, from 0 to 5.
        /// </summary>
        private int _completeTimbers;

        /// <summary>
        /// The timber the drag hint is showing. It is cleared when the player grabs a timber.
        /// </summary>
        private Timber _hintTimber;
        private RepeatHint _repeatHint;

        private List<char> _lettersList = new List<char>();
        private Timber _activeTimber;
        /// <summary>
        /// Id of the pointer dragging _activeTimber. Other pointers are ignored until this one is
        /// released.
        /// </summary>
        private int _indexOfActiveTouch;
        private Camera _camera;
        private readonly List<Timber> _logsList = new List<Timber>();
        private int _startDepth = -12;
        private LowerCaseTaskManager _lowerCaseTaskManager;

        protected override void InitPage()
        {
            base.InitPage();
            IndexForShow = 3;

            _camera = Camera.main;

            RaftAnimation.WaitNewLevel += () =>
            {
                StartCoroutine(PauseNewLevel());
            };

            Cat.MoveDownRaft += () =>
            {
                RaftAnimation.MoveDown();
            };

            // Complete advances the round counter, and progress is saved only outside a replay of
            // a finished set. Saved progress 1 becomes 2, and the voice lines play because 2 is
            // below IndexForShow.
            Cat.Complete += () =>
            {
                _indexTask++;
                if (!IsSetFinished)
                {
                    ((Application)EntryPointBase.Current).AppOptions.LowerCaseProgress = _indexTask;
                }
                ProgressBar.FillProgress(_indexTask, true);

                // The new-raft voice lines play while more rounds remain before the reward, and
                // always in a replay of a finished set, which has no reward.
                if (_indexTask < IndexForShow || IsSetFinished)
                {
                    StartCoroutine(PlayNewRaftSounds());
                }
                RaftAnimation.Move();
            };
        }

        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);
            _lowerCaseTaskManager = (LowerCaseTaskManager) LettersGameTasksManager;

            // Shuffles the spawn spots so the timbers start at different places on each visit.
            PositionsPart.Shuffle();

            PointerManipulationReporter.Manipulated += OnPointerManipulation;

            ProgressBar.gameObject.SetActive(!IsSetFinished);
            // A replay of a finished set counts from 0 and shows no progress bar.
            _indexTask = IsSetFinished ? 0 : OptionsProvider.LowerCaseProgress;
            MediaPlayer.PlaySound("Acts/LowerCase/river_ambience", 0.3f, false, true);
            RaftAnimation.SetStartPosition();
            Panel.clipping = UIDrawCall.Clipping.None;
            _activeTimber = null;
        }

        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();

            // PrepareNewTask must run first, because it clears the old timbers and fills
            // _lettersList, which InitTimbersAndRaft reads.
            PrepareNewTask();
            InitTimbersAndRaft();

            ProgressBar.ItemsCount = IndexForShow;
            ProgressBar.DrawProgressItems();
            if (!IsSetFinished)
            {
                ProgressBar.FillProgress(OptionsProvider.LowerCaseProgress, false);
            }
            else
            {
                ProgressBar.ItemsCount = 0;
                ProgressBar.DestroyProgress();
            }

            StartCoroutine(PlayIntroSound());
            InitDragHint(TimeSpan.FromSeconds(2));
        }

        public override void OnNavigatedFrom()
        {
            // Unsubscribing keeps pointer input from reaching a page that is leaving.
            PointerManipulationReporter.Manipulated -= OnPointerManipulation;

            RaftAnimation.StopMove();
            StopAllCoroutines();

            base.OnNavigatedFrom();
        }

        public override void OnNavigatedFromCompleted()
        {
            DestroyTimbers();
            RaftAnimation.StopMove();

            base.OnNavigatedFromCompleted();
        }
        public override void SetServiceButtons()
        {
            LettersGameTasksManager.SetNavigationButtons(new[] { HomeButton }, gameObject.scene, Position.LeftTop);
        }

        protected override string GetGameName()
        {
            return "Lower Case";
        }

        private void InitDragHint(TimeSpan firstInterval)
        {
            DragHint.Onpressed = null;
            DragHint.Unpressed = null;
            // Nothing is left to hint once every timber is placed.
            if (_completeTimbers >= _logsList.Count)
                return;
            _hintTimber = _logsList.Find(a => !a.IsSnapped);

            var from = _hintTimber.transform.localPosition;
            var to = RaftController.GetCorrectPositionFromLetter(OptionsProvider.IsBabyMode, _hintTimber.Letter);

            DragHint.Onpressed = () =>
            {
                _hintTimber.StartAnimation(false);
            };
            DragHint.Unpressed = () =>
            {
                _hintTimber.StartAnimation(true);
            };
            // The callback replays the hint and returns 5 s as the next wait. The first play waits
            // firstInterval, which is 2 s at the start of a round and 7 s after a drop.
            _repeatHint = new RepeatHint(gameObject, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(7), 100, () =>
            {
                DragHint.Init(from, to, TimeSpan.FromSeconds(1), _hintTimber.transform, true, TimeSpan.FromSeconds(0.5), true);
                DragHint.Play();
                return TimeSpan.FromSeconds(5);
            });
            _repeatHint.StartWithFirstInterval(firstInterval);
        }

        private void StopDragHint()
        {
            if (_hintTimber == null)
                return;
            if (_repeatHint != null)
            {
                Destroy(_repeatHint.Timer);
                _repeatHint.Stop();
            }
            DragHint.Stop();
        }

        private void OnPointerManipulation(object sender, List<Pointer> pointers)
        {
            // No timber is held, so look for an unsnapped timber under a pointer that is pressed
            // or moving.
            if (_activeTimber == null)
            {
                var filterPointers = pointers.Where(p =>
                                                    p.Action == PointerActionEnum.Down || p.Action == PointerActionEnum.Move);

                foreach (var filterPointer in filterPointers)
                {
                    var touchPos = _camera.ScreenToWorldPoint(filterPointer.Position);

                    // A timber is hit when its collider is the one Physics2D reports at the
                    // touch's world point.
                    var activeItem = _logsList.Find(a=> !a.IsSnapped && a.Collider == Physics2D.OverlapPoint(touchPos));

                    if (activeItem != null)
                    {
                        // _activeTimber is null in this branch, so this arm runs whenever a hint
                        // timber is set. A timber the hint moved away is put back and shown in its
                        // release pose.
                        if (_hintTimber != null && _hintTimber != _activeTimber)
                        {
                            StopDragHint();
                            if ((Vector2)_hintTimber.transform.localPosition != _hintTimber.StartPosition)
                            {
                                _hintTimber.transform.localPosition = _hintTimber.StartPosition;
                                _hintTimber.StartAnimation(true);
                            }
                            _hintTimber = null;
                        }
                        else
                        {
                            StopDragHint();
                        }
                        
                        // A timber that is still animating is skipped and the next pointer is
                        // tried; the hint has already stopped.
                        if (!activeItem.Movable) continue;

                        _activeTimber = activeItem;
                        _indexOfActiveTouch = filterPointer.Id;

                        _activeTimber.StartAnimation(false);
                        break;
                    }
                }
            }
            else
            {

                // A timber is held, so only its pointer matters. Frames without that pointer
                // change nothing.
                var activePointer = pointers.FirstOrDefault(p => p.Id == _indexOfActiveTouch);

                if (activePointer == null)
                {
                    return;
                }

                if (activePointer.Action == PointerActionEnum.Up)
                {
                    CheckTimber();
                }
                else
                {
                    var touchPos = _camera.ScreenToWorldPoint(activePointer.Position);

                    // Follows the finger in world space, not local space.
                    _activeTimber.transform.position = touchPos;
                }
            }
        }

        private IEnumerator PlayIntroSound()
        {
            yield return new WaitForSeconds(1);
            if (!OptionsProvider.IsBabyMode)
            {
                MediaPlayer.PlaySound("Acts/LowerCase/Raft_1");
            }
        }

        /// <summary>
        /// Resets the raft, the cat and the slots, then loads the letters. The list is padded with
        /// repeats of its first letters toward five timbers: a, b, c becomes a, b, c, a, b, and a
        /// four-letter list repeats its first letter.
        /// </summary>
        private void PrepareNewTask()
        {
            _completeTimbers = 0;
            RaftAnimation.StopMove();
            RaftAnimation.SetStartPosition();
            Cat.Init();

            RaftController.ClearRaft();

            _lettersList = _lowerCaseTaskManager.GetLettersList();
            if (_lettersList.Count <= 3)
            {
                _lettersList.Add(_lettersList[0]);
                _lettersList.Add(_lettersList[1]);
            }
            else
            {
                _lettersList.Add(_lettersList[0]);
            }
            DestroyTimbers();
        }

        private void DestroyTimbers()
        {
            foreach (var item in _logsList)
            {
                Destroy(item.gameObject);
            }

            _logsList.Clear();
        }

        private void InitTimbersAndRaft()
        {
            // Depth rises by two before each timber, giving -10 through -2 from _startDepth -12.
            // The labels draw one step above each timber.
            var depth = _startDepth;
            for (int i = 0; i < AmountParts; i++)
            {
                CreateTimber(i, depth += 2);
                // The raft slot with the same index shows that timber's letter. Slot letters
                // therefore follow the order of the letters list, while the timbers start at
                // shuffled spots.
                RaftController.InitRaft(OptionsProvider.IsBabyMode, i, _logsList[i].Letter);
            }
        }

        private void CreateTimber(int index, int depth)
        {
            var timber = Instantiate(LogPrefab);
            timber.Init(ContainerParts, PositionsPart[index], _lettersList[index].ToString());
            timber.SetDepth(depth);
            _logsList.Add(timber);
        }

        private void RaftCollected()
        {
            // The hint and pending coroutines stop so that nothing runs over the cat animation.
            StopDragHint();
            StopAllCoroutines();
            Cat.StartAnimation();
        }

        private IEnumerator PauseNewLevel()
        {
            Cat.InitSkeletonData();
            yield return new WaitForSeconds(1);
            // With IndexForShow at 3, finishing the third raft opens the rewards page, and its
            // callback resets both the counter and saved progress to 0. Otherwise a new round
            // starts 2 s later.
            if (_indexTask == IndexForShow && !IsSetFinished)
            {
                NavigateToRewardsPage(TimeSpan.Zero, 4, () => { _indexTask = OptionsProvider.LowerCaseProgress = 0; }, null);
                yield break;
            }

            yield return new WaitForSeconds(2);
            PositionsPart.Shuffle();
            PrepareNewTask();
            InitTimbersAndRaft();
            InitDragHint(TimeSpan.FromSeconds(2));
        }

        private IEnumerator PlayNewRaftSounds()
        {
            yield return new WaitForSeconds(4);
            MediaPlayer.PlaySound("Acts/LowerCase/Raft_4_1");
            yield return new WaitForSeconds(1);
            MediaPlayer.PlaySound("Acts/LowerCase/Raft_4_2");
        }

        private void CheckTimber()
        {
	        // Baby mode accepts any nearby slot, while normal mode also requires the letter to
	        // match.
	        var result = OptionsProvider.IsBabyMode
		        ? RaftController.CheckAnyPossiblePosition(_activeTimber.transform.localPosition)
		        : RaftController.CheckCorrectPosition(_activeTimber);

            if (result && RaftController.CheckPassed(_activeTimber.transform.localPosition))
            {
                if (!OptionsProvider.IsBabyMode)
                {
                    if (RaftController.Passed[RaftController.CorrectPositionIndex])
                    {
                        return;
                    }
                    RaftController.SetCorrectPosition(_activeTimber);
                }
                else
                {
                    RaftController.SetAnyPosition(_activeTimber);
                    // Baby mode also says the letter's name, taking the sound name from
                    // CheckPrefix.
                    MediaPlayer.PlaySound("LettersNames/" + CheckPrefix(_activeTimber.Letter));
                }
                MediaPlayer.PlaySound("Acts/LowerCase/timber_install");
                _completeTimbers++;
                // The fifth snap completes the raft.
                if (_completeTimbers >= AmountParts)
                {
                    RaftCollected();
                }
            }
            else
            {
                // A miss sends the timber back to its spawn spot with the release animation.
                _activeTimber.transform.localPosition = _activeTimber.StartPosition;
                _activeTimber.StartAnimation(true);
            }
            _activeTimber = null;
            // The hint restarts after a drop, first showing 7 s later.
            InitDragHint(TimeSpan.FromSeconds(7));
        }
    }
}
