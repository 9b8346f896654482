/*
 * Plays a cat's Spine jump sequence in which each animation's completion handler unsubscribes
 * itself and starts the next: jump_stand, jump_preparation, jump_jump, then swim. On jump_jump the
 * cat's transform is tweened to the origin over 840 ms and MoveDownRaft is invoked half a second
 * later; reaching swim invokes Complete. Init resets the cat to a looping idle at a fixed
 * position, and OnDisable clears the tracks, the stored handler and the tween.
 */
using System;
using System.Collections;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Animations.EasingFunction;
using Assets.FenvilorLib.Unity3D.Application;
using letters.Spine;
using letters.Spine.Unity;
using UnityEngine;
using TrackEntryDelegate = letters.Spine.AnimationState.TrackEntryDelegate;

namespace letters.Scripts.Pages.LowerCase
{
    public class LowerCaseCat : MonoBehaviour
    {
        public SkeletonAnimation Cat;
        public Action Complete;
        public Action MoveDownRaft;
        private Storyboard _storyboard;
        private TrackEntryDelegate _completeEvent;

        /// <summary>
        /// Only the handler stored by the last SetAnimation is unsubscribed.
        /// </summary>
        private void OnDisable()
        {
            Cat.state.ClearTracks();
            Cat.state.Complete -= _completeEvent;
            Utilities.DestroyAnimations(_storyboard);
        }

        public void Init()
        {
            Cat.state.ClearTracks();
            Cat.state.SetAnimation(0, "idle", true);
            Cat.transform.localPosition = new Vector2(-350, 320);
        }

        public void InitSkeletonData()
        {
            if (Cat != null)
            {
                Cat.Initialize(true);
            }
        }

        public void StartAnimation()
        {
            SetAnimation("jump_stand", false, Prepare);
        }

        /// <summary>
        /// The handler is stored so OnDisable can remove it; a null handler, as for swim, adds
        /// nothing to the event.
        /// </summary>
        private void SetAnimation(string animationName, bool loop, TrackEntryDelegate complete)
        {
            _completeEvent = complete;
            Cat.state.ClearTracks();
            Cat.state.SetAnimation(0, animationName, loop);
            Cat.state.Complete += complete;
        }

        private void Prepare(TrackEntry trackEntry)
        {
            // Each step removes itself before subscribing the next, so a completion only advances
            // the chain once.
            Cat.state.Complete -= Prepare;
            SetAnimation("jump_preparation", false, Jump);
        }

        private void Jump(TrackEntry trackEntry)
        {
            Cat.state.Complete -= Jump;
            SetAnimation("jump_jump", false, Swim);
            // The tween and the raft delay start at the same moment as the jump_jump animation.
            Jump();
            StartCoroutine(MoveDown());
        }

        private void Swim(TrackEntry trackEntry)
        {
            Cat.state.Complete -= Swim;
            SetAnimation("swim", false, null);
            if (Complete != null)
            {
                Complete();
            }
        }

        /// <summary>
        /// MoveDownRaft must be assigned before the jump, because it is invoked without a null
        /// check.
        /// </summary>
        private IEnumerator MoveDown()
        {
            yield return new WaitForSeconds(0.5f);
            MoveDownRaft();
        }

        private void Jump()
        {
            // Any previous storyboard is removed first, so two tweens never write the transform at
            // once.
            Utilities.DestroyAnimations(_storyboard);
            _storyboard = gameObject.AddComponent<Storyboard>();
            var startPos = transform.localPosition;
            var application = (Application)EntryPointBase.Current;
            application.AppMediaPlayer.PlaySound("Acts/LowerCase/Raft_3");
            var animationX = new DoubleAnimation
            {
                RepeatForever = false,
                AutoReverse = false,
                Duration = TimeSpan.FromMilliseconds(840),
                From = startPos.x,
                To = 0,
                EasingFunction = new Linear
                {
                    EasingMode = EasingMode.EaseIn
                }
            };

            // Each tick writes one axis and keeps the other, letting the linear X tween and the
            // BackEase Y tween, which first pulls slightly away from the target, run together.
            animationX.Tick += value =>
            {
                transform.localPosition = new Vector3((float)value, transform.localPosition.y);
            };

            var animationY = new DoubleAnimation
            {
                RepeatForever = false,
                AutoReverse = false,
                Duration = TimeSpan.FromMilliseconds(840),
                From = startPos.y,
                To = 0,
                EasingFunction = new BackEase
                {
                    EasingMode = EasingMode.EaseIn
                }
            };

            animationY.Tick += value =>
            {
                transform.localPosition = new Vector3(transform.localPosition.x, (float)value);
            };

            _storyboard.Children.Add(animationX);
            _storyboard.Children.Add(animationY);
            _storyboard.Begin();
        }

    }

}
