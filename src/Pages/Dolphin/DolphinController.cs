/*
 * Drives the dolphin and water Spine skeletons through chains of one-shot animations, where each
 * non-looping animation's Complete event calls the next step. Dive leads to idle, yes leads to
 * trick or dive, and no leads to idle or to sail_away and then dive. Trick and SailAway also fire
 * OnNewTask on a timer, separately from the animation chain. Idle raises OnIdle each time the
 * looping idle starts.
 */
using System;
using System.Collections;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Media;
using letters.Spine;
using letters.Spine.Unity;
using UnityEngine;
using AnimationState = letters.Spine.AnimationState;

namespace letters.Scripts.Pages.Dolphin
{
    public class DolphinController : MonoBehaviour 
    {
        public SkeletonAnimation Dolphin;

        public SkeletonAnimation Water;

        /// <summary>
        /// True only while the current animation is "idle"; the page checks it before accepting
        /// taps.
        /// </summary>
        public bool IsIdle;

        public Action OnNewTask;

        public Action OnIdle;

        /// <summary>
        /// Handler last passed to SetAnimation, kept so the next call can unsubscribe it and no
        /// older chain step fires.
        /// </summary>
        private AnimationState.TrackEntryDelegate _completeEvent;

        private MediaPlayerBase _mediaPlayer;

        /// <summary>
        /// Seconds Dive waits before diving; Trick sets it to 2 and Dive resets it to 0.
        /// </summary>
        private float DiveDelay;

        public Transform BallBoneTransform;

        public void Init()
        {
            _mediaPlayer = ((Application)EntryPointBase.Current).AppMediaPlayer;
            _mediaPlayer.PlaySound("Acts/Dolphin/Effects/dolphi_ emerge_from_water");
            SetAnimation("dive", false, Idle);
            SetWaterAnimation("water_dive", false);
            DiveDelay = 0f;
        }

        public void Yes(bool showTrick)
        {
            if (showTrick)
                SetAnimation("yes", false, Trick);
            else
                SetAnimation("yes", false, Dive);

            SetWaterAnimation("water_yes", false);
        }

        public void No(bool isNewQuestion)
        {
            if (isNewQuestion)
            {
                SetAnimation("no", false, Idle);
                SetWaterAnimation("water_idle", false);
            }
            else
                SetAnimation("no", false, SailAway);
        }

        /// <summary>
        /// Clears track 0 and plays animationName. The complete handler is subscribed only for
        /// non-looping animations, so the looping idle never advances the chain by itself.
        /// </summary>
        private void SetAnimation(string animationName, bool loop, AnimationState.TrackEntryDelegate complete)
        {
            IsIdle = animationName == "idle";
            Dolphin.state.Complete -= _completeEvent;
            _completeEvent = complete;
            Dolphin.state.ClearTracks();
            Dolphin.state.SetAnimation(0, animationName, loop);
            if (!loop)
                Dolphin.state.Complete += complete;
        }

        private void SetWaterAnimation(string animationName, bool loop)
        {
            Water.state.ClearTracks();
            Water.state.SetAnimation(0, animationName, loop);
        }

        private void Idle(TrackEntry trackEntry)
        {
            IsIdle = true;
            SetAnimation("idle", true, Idle);
            SetWaterAnimation("water_idle", true);
            if (OnIdle != null)
                OnIdle();

        }

        private void Dive(TrackEntry trackEntry)
        {
            StartCoroutine(StartWithDelay(DiveDelay, () =>
            {
                DiveDelay = 0;
                _mediaPlayer.PlaySound("Acts/Dolphin/Effects/dolphi_ emerge_from_water");
                SetAnimation("dive", false, Idle);
                SetWaterAnimation("water_dive", false);
            }));
        }

        private void SailAway(TrackEntry trackEntry)
        {
            SetAnimation("sail_away", false, Dive);
            SetWaterAnimation("water_sail_away", false);
            // OnNewTask fires 3 s after sail_away starts, whether or not the animation chain has
            // finished.
            StartCoroutine(StartWithDelay(3f, () =>
            {
                if (OnNewTask != null) 
                    OnNewTask();
            }));
        }

        private void Trick(TrackEntry trackEntry)
        {
            _mediaPlayer.PlaySound("Acts/Dolphin/Effects/dolphin_jumps_out_from_water");
            SetAnimation("trick", false, Dive);
            DiveDelay = 2f;
            SetWaterAnimation("water_trick", false);
            // OnNewTask fires 2 s after the trick starts, in step with the 2 s DiveDelay.
            StartCoroutine(StartWithDelay(2f, () =>
            {
                if (OnNewTask != null) 
                    OnNewTask();
            }));
        }

        private static IEnumerator StartWithDelay(float delay, Action action)
        {
            yield return new WaitForSeconds(delay);

            action();
        }
    }
}
