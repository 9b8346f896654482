/*
 * Each time the workshop is shown, it reads the current set's saved progress, shows the parts
 * already placed, and then shows the finished ship, plays the same-activity sound or offers the
 * next part. A press on the offered part starts a drag, moves carry the part, and any other
 * pointer action places it, saving one more part and advancing the open activity. The pointer
 * handler is attached only after navigation completes, once the scale is known, and it is removed
 * on leaving, when the ship is also destroyed.
 */
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Input;
using Assets.FenvilorLib.Unity3D.Layout;
using Assets.FenvilorLib.Unity3D.NGUI.Input;
using Assets.FenvilorLib.Unity3D.NGUI.Layout;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.Pages;
using letters.Scripts.Pages.RewardMenu;
using letters.Scripts.Pages.Rewards;
using UnityEngine;

namespace letters.Scripts.Pages
{
    /// <summary>
    /// The workshop after an activity: a new activity earns the next part of the current set's
    /// ship, which the child drags onto the ship. The last part finishes the set and the ship
    /// swims to its berth.
    /// </summary>
    public class RewardsPage : PageBase
    {
        public RewardParts RewardParts;
        public ShipAnimationAndState Ship;
        public PointerManipulationReporter PointerManipulationReporter;
        public Scaler Scaler;
        public UIButtonSimpleBase HomeButton;

        private OptionsProvider _options;
        private MediaPlayer _mediaPlayer;
        /// <summary>
        /// Only the first visit reads the application's options and media player and hooks the home
        /// button, so the click handler is added just once.
        /// </summary>
        private bool _isFirstRun = true;
        private int _lettersSet;
        private float _scaleCoeff;
        private RewardPart _offeredPart;
        private bool _isPartDragged;

        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);
            if (_isFirstRun)
            {
                _isFirstRun = false;
                var app = (Application)EntryPointBase.Current;
                _options = app.AppOptions;
                _mediaPlayer = app.AppMediaPlayer;
                HomeButton.Click += (sender, args) => EntryPointBase.NavigationController.NavitageTo(app.StartPage);
            }

            _lettersSet = _options.CurrentLettersSet;
            var isSetFinished = _options.GetlettersSetProgress(_lettersSet);
            var placedParts = _options.GetShipProgress(_lettersSet);
            var parts = RewardParts.Parts;
            for (var i = 0; i < parts.Count; i++)
            {
                // The second argument is true only for indexes below the saved count and only
                // while the set is unfinished: with 2 saved, parts 0 and 1 get true and the rest
                // get false.
                parts[i].Init(false, !isSetFinished && i < placedParts);
            }

            _offeredPart = null;
            _isPartDragged = false;
            if (isSetFinished)
            {
                Ship.ShipShow();
            }
            else if (_options.IsSameActivity)
            {
                _mediaPlayer.PlaySound(SoundName.RewardsPage_WorkShopSameActivity);
            }
            else
            {
                // The saved count is the index of the next part, and it stays below Parts.Count
                // while the set is unfinished, because PlacePart marks the set finished as soon as
                // the count reaches Parts.Count.
                _offeredPart = parts[placedParts];
                _offeredPart.Init(true, true);
                _mediaPlayer.PlaySound(SoundName.RewardsPage_WorkshopIntro);
            }
        }

        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();
            // Pointer positions are divided by this scale, as on the Forming page.
            _scaleCoeff = Scaler.transform.localScale.x;
            // Subscribed after the scale is read, so no pointer is converted with a zero scale.
            PointerManipulationReporter.Manipulated += OnPointerManipulation;
        }

        public override void OnNavigatedFrom()
        {
            PointerManipulationReporter.Manipulated -= OnPointerManipulation;
            Ship.ShipDestroy();
            base.OnNavigatedFrom();
        }

        private void OnPointerManipulation(object sender, List<Pointer> pointers)
        {
            if (_offeredPart == null)
            {
                return;
            }

            foreach (var pointer in pointers)
            {
                // Screen pixels to a centre-origin position on the page, in layout units.
                var position = ((Vector2)pointer.Position - Stretch.ScreenSize * 0.5f) / _scaleCoeff;
                if (pointer.Action == PointerActionEnum.Down)
                {
                    var offset = position - (Vector2)_offeredPart.transform.localPosition;
                    // A press starts a drag only inside the part's view rectangle centred on its
                    // local position, and a press anywhere else clears any earlier drag.
                    _isPartDragged = Mathf.Abs(offset.x) <= _offeredPart.View.width * 0.5f
                                     && Mathf.Abs(offset.y) <= _offeredPart.View.height * 0.5f;
                    if (_isPartDragged)
                    {
                        _offeredPart.OnPressDown();
                    }
                }
                else if (_isPartDragged && pointer.Action == PointerActionEnum.Move)
                {
                    _offeredPart.MoveTo(position, _scaleCoeff);
                }
                else if (_isPartDragged)
                {
                    PlacePart();
                }
            }
        }

        private void PlacePart()
        {
            _offeredPart.OnPressUp();
            _offeredPart = null;
            _isPartDragged = false;
            _mediaPlayer.PlaySound(SoundName.RewardsPage_BoatPartInstall);

            var shipProgress = _options.GetShipProgress(_lettersSet) + 1;
            _options.SaveShipProgress(_lettersSet, shipProgress);
            // The activity is rewarded: finishing it again gives IsSameActivity.
            _options.CurrentOpenActivity++;
            // Reaching the count, for example the 5th of 5 parts, saves the set as finished, so
            // the next visit shows the ship and offers no part.
            if (shipProgress == RewardParts.Parts.Count)
            {
                _options.SavelettersSetProgress(_lettersSet, true);
                Ship.ShipSwims();
            }
        }
    }
}
