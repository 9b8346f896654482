/*
 * Plays a loading screen built from Spine skeletons. Show runs the cat animation once, loops the
 * always-shown skeletons and activates one of two randomly chosen groups. When the cat animation
 * completes, OnHide runs and the GameObject deactivates. That makes OnDisable clear both
 * callbacks, stop the cat tracks and reset the groups for the next Show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using letters.Spine.Unity;
using UnityEngine;

namespace letters.Scripts
{
    public class SpineLoadingScreen : MonoBehaviour
    {
        public SkeletonAnimation CatSkeleton;
        public List<SkeletonAnimation> FirstLoadingVersion;
        public List<SkeletonAnimation> SecondLoadingVersion;
        public List<SkeletonAnimation> AlwaysShowed;

        public Action OnShow;
        public Action OnHide;

        public Material[] Spine;

        private void OnDisable()
        {
            // Callbacks are dropped on every disable, so a caller must assign OnShow and OnHide
            // again before each Show.
            OnShow = null;
            OnHide = null;

            CatSkeleton.state.ClearTracks();
            SetActive(false, FirstLoadingVersion, SecondLoadingVersion);
            SetActive(true, AlwaysShowed);
        }

        public void Show()
        {
            // Initializes the skeleton only while its state is still null, so later Shows reuse
            // the existing state.
            if (CatSkeleton.state == null)
            {
                CatSkeleton.Initialize(false);
            }

            CatSkeleton.state.SetAnimation(0, "animation", false);

            foreach (var sk in AlwaysShowed)
            {
                if (sk.state == null)
                {
                    sk.Initialize(false);
                }

                sk.state.ClearTracks();
                sk.state.SetAnimation(0, "animation", true);
            }

            // Integer Range excludes its upper bound, so this yields 0 or 1: 0 activates the first
            // group and 1 the second.
            var current = UnityEngine.Random.Range(0, 2);
            ShowLoadingVersion(current);

            if (OnShow != null)
            {
                OnShow();
            }

            // The handler removes itself, so each Show leaves none behind on the kept state.
            letters.Spine.AnimationState.TrackEntryDelegate onComplete = null;
            onComplete = entry =>
            {
                CatSkeleton.state.Complete -= onComplete;
                if (OnHide != null)
                {
                    OnHide();
                }
                gameObject.SetActive(false);
            };
            CatSkeleton.state.Complete += onComplete;
        }

        private void ShowLoadingVersion(int current)
        {
            if (current == 0)
            {
                foreach (var sa in FirstLoadingVersion)
                {
                    sa.gameObject.SetActive(true);
                }
            }
            else
            {
                foreach (var sa in SecondLoadingVersion)
                {
                    sa.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// params lets callers pass one or several lists, which SelectMany flattens into one
        /// sequence.
        /// </summary>
        private void SetActive(bool active, params List<SkeletonAnimation>[] skeletonAnimations)
        {
            foreach (var sa in skeletonAnimations.SelectMany(list => list))
            {
                sa.gameObject.SetActive(active);
            }
        }
    }
}
