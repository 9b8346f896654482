/*
 * Moves the raft container with Storyboard animations. SetStartPosition places the raft at its
 * start. MoveDown drops it 70 units and plays a sound. Move slides it off to the right and then
 * raises WaitNewLevel. Move and MoveDown each remove the storyboard held in _animation before
 * adding a new one, so each new animation replaces the previous one.
 */
using System;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Animations.EasingFunction;
using Assets.FenvilorLib.Unity3D.Application;
using UnityEngine;

namespace letters.Scripts.Pages.LowerCase
{
    public class RaftAnimation : MonoBehaviour
    {
        /// <summary>
        /// The storyboard attached to Container. Move and MoveDown replace it, and StopMove removes
        /// it.
        /// </summary>
        private Storyboard _animation;
        public GameObject Container;

        /// <summary>
        /// Used only by MoveDown for its short drop; Move uses the X duration.
        /// </summary>
        private readonly TimeSpan _raftMoveYduration = TimeSpan.FromMilliseconds(420);
        /// <summary>
        /// Duration of the horizontal slide in Move.
        /// </summary>
        private readonly TimeSpan _raftMoveXduration = TimeSpan.FromMilliseconds(4500);
        /// <summary>
        /// Local positions of the raft. Move runs between them with both shifted 70 units down, so
        /// it goes from (-352, -305) to (2100, -347).
        /// </summary>
        private readonly Vector2 _startPosition = new Vector2(-352, -235);
        private readonly Vector2 _endPosition = new Vector2(2100, -277);

        /// <summary>
        /// Raised when the Move storyboard completes. It is called without a null check, so a
        /// handler must be attached before a Move finishes.
        /// </summary>
        public Action WaitNewLevel;

        public void SetStartPosition()
        {
            Container.transform.localPosition = _startPosition;
        }

        public void StopMove()
        {
            Utilities.DestroyAnimations(_animation);
        }

        public void Move()
        {
            Utilities.DestroyAnimations(_animation);

            _animation = Container.gameObject.AddComponent<Storyboard>();

            // The slide starts 70 units below the start position. That is where MoveDown leaves
            // the raft when it drops from SetStartPosition, so the two animations join without a
            // jump.
            var moveAnimationX = new Vector2Animation
            {
                RepeatForever = false,
                AutoReverse = false,
                Duration = _raftMoveXduration,
                From = _startPosition + new Vector2(0f, -70.0f),
                To = _endPosition + new Vector2(0f, -70.0f),
                EasingFunction = new CubicEase { EasingMode = EasingMode.EaseIn },
            };
            // Each tick writes the interpolated value straight into the local position, and the
            // Vector2 cast sets z to zero.
            moveAnimationX.Tick += value =>
            {
                Container.transform.localPosition = (Vector2)value;
            };
            _animation.Children.Add(moveAnimationX);

            _animation.Completed += (sender, args) =>
            {
                WaitNewLevel();
            };

            _animation.Begin();
        }

        public void MoveDown()
        {
            if (_animation != null)
                Destroy(_animation);
            _animation = Container.gameObject.AddComponent<Storyboard>();

            ((Application)EntryPointBase.Current).AppMediaPlayer.PlaySound("Acts/LowerCase/final_raft_animation", false);

            // The drop is measured from wherever the raft is now: 70 units down over 420 ms, with
            // the same cubic ease-in.
            var moveAnimationY = new Vector2Animation
            {
                RepeatForever = false,
                AutoReverse = false,
                Duration = _raftMoveYduration,
                From = Container.transform.localPosition,
                To = Container.transform.localPosition + new Vector3(0, -70.0f, 0),
                EasingFunction = new CubicEase { EasingMode = EasingMode.EaseIn },
            };
            moveAnimationY.Tick += value =>
            {
                Container.transform.localPosition = (Vector2)value;
            };
            _animation.Children.Add(moveAnimationY);

            _animation.Begin();
        }
    }
}
