/*
 * Provides the shared lifecycle for letter game pages: it registers the home and repeat buttons
 * with the tasks manager, takes the media player and options from the application on the first
 * navigation, and refreshes whether the current letter set is finished. Subclasses supply
 * GetGameName and may override RepeatTask, which the repeat button calls. NavigateToRewardsPage
 * records the activity state and ends the game through the tasks manager after a delay.
 * LockAndUnlockRepeatButton keeps the repeat button disabled for as long as the given sounds play.
 */
using System;
using Assets.FenvilorLib.Unity3D.Analytics;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Modulario;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.Timer;
using letters.Scripts.TasksManagers;
using UnityEngine;

namespace letters.Scripts.Pages
{
    public abstract class LettersGamePageBase : PageBase, IModule
    {
        public PageBase RewardsPage; //Страница - награда
        public LettersGameTasksManager LettersGameTasksManager;
        public Material[] Spine;
        public GameObject HomeButton;
        protected MediaPlayer MediaPlayer;
        protected OptionsProvider OptionsProvider;
        /// <summary>
        /// Refreshed on every OnNavigatedTo, so subclasses must call the base method before reading
        /// it.
        /// </summary>
        protected bool IsSetFinished;
        private string _prefix;
        /// <summary>
        /// InitPage runs only on this instance's first navigation.
        /// </summary>
        private bool _isFirstRun = true;
        private DispatcherTimer _voiceEndDispatcherTimer; //отсчитывает длину проигранного звука задания
        protected abstract string GetGameName();

        /// <summary>
        /// True while an unlock timer from LockAndUnlockRepeatButton is pending.
        /// </summary>
        protected bool IsRepeatButtonPlaying { get; private set; }

        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);
            SetServiceButtons();

            LettersGameTasksManager.SetPageBase(this);

            // InitPage must run before the analytics call and the options lookup below, which read
            // OptionsProvider.
            if (_isFirstRun)
            {
                _isFirstRun = false;
                InitPage();
            }

            FlurryAgent.Instance.logEvent(OptionsProvider.IsBabyMode ? "baby_mode_activity_started" : string.Format("Start {0} page", GetGameName()));

            IsSetFinished = OptionsProvider.GetlettersSetProgress(OptionsProvider.CurrentLettersSet);
            MediaPlayer.StopAllSounds();
            MediaPlayer.StopBackgroundSound();
            MediaPlayer.PlayBackgroundMusic("Sounds/BackgroundMusic/ActivitySound", true);
        }

        public virtual void SetServiceButtons()
        {
            LettersGameTasksManager.SetNavigationButtons(new[] { HomeButton }, gameObject.scene, Position.LeftTop);
            LettersGameTasksManager.SetRepeatAssignmentButton(null, RepeatTask, gameObject.scene, Position.LeftBottom);
        }

        protected virtual void RepeatTask()
        { }

        public override void OnNavigatedFrom()
        {
            MediaPlayer.StopBackgroundMusic();
            MediaPlayer.StopBackgroundSound();
            MediaPlayer.StopAllSounds();
            MediaPlayer.Clear();
            FlurryAgent.Instance.logEvent(string.Format("Closed {0} page", GetGameName()));
            base.OnNavigatedFrom();
        }

        protected virtual void InitPage()
        {
            var app = ((Application)EntryPointBase.Current);
            MediaPlayer = app.AppMediaPlayer;
            OptionsProvider = app.AppOptions;
            _prefix = app.PrefixLanguage;
        }

        /// <summary>
        /// Only "z" or "Z" gets the language prefix appended for sound names; every other letter is
        /// returned unchanged.
        /// </summary>
        protected string CheckPrefix(string letter)
        {
            return letter.ToLower() == "z" ? letter + _prefix : letter;
        }

        protected void NavigateToRewardsPage(TimeSpan delay, int activityIndex, Action startAction = null, Action endAction = null)
        {
            if (startAction != null)
            {
                startAction();
            }

            // On an unfinished set outside baby mode, this records whether the activity was
            // already opened. Otherwise the ship progress is saved back unchanged.
            if (!OptionsProvider.GetlettersSetProgress(OptionsProvider.CurrentLettersSet) && !OptionsProvider.IsBabyMode)
            {
                // For example, an open activity of 6 with index 5 marks the activity as already
                // reached.
                OptionsProvider.IsSameActivity = OptionsProvider.CurrentOpenActivity >= activityIndex;
            }
            else
            {
                var shipProgress = OptionsProvider.GetShipProgress(OptionsProvider.CurrentLettersSet);
                OptionsProvider.IsSameActivity = false;
                OptionsProvider.SaveShipProgress(OptionsProvider.CurrentLettersSet, shipProgress);
            }

            // startAction runs at once, while endAction and OnGameFinish wait for the timer's
            // tick, including when the delay is zero.
            var timer = gameObject.AddComponent<DispatcherTimer>();
            timer.Interval = delay;
            timer.DestroyOnDisable = true;
            timer.Tick += (sender, args) =>
            {
                if (endAction != null)
                {
                    endAction();
                }
                LettersGameTasksManager.OnGameFinish();
            };
            timer.Begin();
        }

        public void SetTasksManager(TasksManagerBase tasksManager)
        {
            LettersGameTasksManager = (LettersGameTasksManager)tasksManager;
        }

        /// <summary>
        /// The lock time is the sum of the durations plus the gaps, e.g. sounds of 1200 and 800 ms
        /// give 3000 - 500 = 2500 ms; a pending unlock timer is destroyed first, so the latest call
        /// decides when the button comes back.
        /// </summary>
        protected void LockAndUnlockRepeatButton(params string[] soundName)
        {
            LettersGameTasksManager.RepeatAssignmentInteractable = false;
            IsRepeatButtonPlaying = true;

            if (_voiceEndDispatcherTimer != null)
            {
                Destroy(_voiceEndDispatcherTimer);
            }

            double soundLength = 0;
            foreach (var sound in soundName)
            {
                soundLength += MediaPlayer.GetSoundDuration(sound).TotalMilliseconds + 500; // +500 для интервала между звуками в задании
            }
            soundLength -= 500; //удаляем интервал после последнего звука

            _voiceEndDispatcherTimer = gameObject.AddComponent<DispatcherTimer>();
            _voiceEndDispatcherTimer.DestroyOnDisable = true;
            _voiceEndDispatcherTimer.Interval = TimeSpan.FromMilliseconds(soundLength);

            _voiceEndDispatcherTimer.Tick += (sender, args) =>
            {
                LettersGameTasksManager.RepeatAssignmentInteractable = true;
                IsRepeatButtonPlaying = false;
            };

            _voiceEndDispatcherTimer.Begin();
        }

        /// <summary>
        /// Destroying the pending unlock timer leaves the button disabled until a later
        /// LockAndUnlockRepeatButton schedules an unlock.
        /// </summary>
        protected void LockRepeatButton()
        {
            LettersGameTasksManager.RepeatAssignmentInteractable = false;
            IsRepeatButtonPlaying = false;

            if (_voiceEndDispatcherTimer != null)
            {
                Destroy(_voiceEndDispatcherTimer);
            }
        }
    }
}
