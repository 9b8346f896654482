/*
 * A draggable log that shows a letter on two labels. Init places it and records StartPosition,
 * which the page uses to send it back after a failed drop. StartAnimation plays a short two-frame
 * pick-up or put-down sprite swap, with Movable false while it runs; Movable becomes true again
 * 0.2 s after the last frame. SetDepth keeps the labels one step above the log sprite.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Application;
using NGUI.Scripts.UI;
using UnityEngine;

namespace letters.Scripts.Pages.LowerCase
{
    public class Timber : MonoBehaviour
    {
        public UISprite View;
        public BoxCollider2D Collider;
        public List<UISprite> Labels;

        private string _letter;

        public Vector2 StartPosition;
        /// <summary>
        /// Set once the timber is fixed in a raft slot. The page skips snapped timbers when picking
        /// one up or choosing a hint.
        /// </summary>
        public bool IsSnapped;
        /// <summary>
        /// False while the grab or release animation plays. The page will not pick up the timber
        /// until this is true again.
        /// </summary>
        public bool Movable;

        public string Letter
        {
            get { return _letter; }
            // Both labels take the letter as sprite name, and RaftController later reads it back
            // from the first label.
            private set
            {
                _letter = value;
                Labels[0].spriteName = _letter;
                Labels[1].spriteName = _letter;
            }
        }

        public void Init(Transform parent, Vector2 position, string label)
        {
            Movable = true;
            Letter = label;
            transform.parent = parent;
            // StartPosition is taken after the parent is set, so it is in the container's local
            // space.
            StartPosition = transform.localPosition = position;
            transform.localScale = new Vector3(1.2f, 1.2f);
        }

        public void StartAnimation(bool backAnimation)
        {
            // Stopping running coroutines first lets a new grab or release cut short an animation
            // or a pending re-enable.
            StopAllCoroutines();
            StartCoroutine(Animate(backAnimation));
        }

        private IEnumerator Animate(bool backAnimation)
        {
            Movable = false;
            ((Application)EntryPointBase.Current).AppMediaPlayer.PlaySound("Acts/LowerCase/timber_grab", false);
            if (!backAnimation)
            {
                int depth;
                // Pick-up raises the log and its labels 15 depth steps so it draws above the
                // others while dragged. The release path below takes the same 15 back.
                View.depth = depth = View.depth + 15;
                SetDepth(depth);
            }
            // Pick-up frames: two sprites, each with its size, label rotation and label offsets,
            // applied 0.07 s apart.
            var names = new[] { "Timber_2", "Timber_3" };
            var rotationLetter = new List<Vector3>
            {
                new Vector3(35.0f,360.0f,20.0f),
                new Vector3(35f,360,47)
            };
            var leftLetterPosition = new List<Vector2>
            {
                new Vector2(-160f,-70f),
                new Vector2(-110f,-110f)
            };
            var rightLetterPosition = new List<Vector2>
            {
                new Vector2(200f,85f),
                new Vector2(160f,160f)
            };
            var timberWidth = new[] { 512, 399 };
            var timberHeight = new[] { 280, 391 };
            if (backAnimation)
            {
                // Release frames end on the flatter "Timber_1_2" sprite, 528 by 137, with the
                // labels moved to match.
                names = new[] { "Timber_2", "Timber_1_2" };
                rotationLetter = new List<Vector3>
                {
                    new Vector3(35f,360,20),
                    new Vector3(35f,360,347)
                };
                leftLetterPosition = new List<Vector2>
                {
                    new Vector2(-160f,-70f),
                    new Vector2(-200, 30)
                };
                rightLetterPosition = new List<Vector2>
                {
                    new Vector2(200f,85f),
                    new Vector2(160f,-20)
                };
                timberWidth = new[] { 512, 528 };
                timberHeight = new[] { 280, 137 };
            }
            for (var i = 0; i < names.Length; i++)
            {
                yield return new WaitForSeconds(0.07f);
                View.spriteName = names[i];
                View.width = timberWidth[i];
                View.height = timberHeight[i];
                Labels[0].transform.eulerAngles = rotationLetter[i];
                Labels[1].transform.eulerAngles = rotationLetter[i];
                Labels[0].transform.localPosition = leftLetterPosition[i];
                Labels[1].transform.localPosition = rightLetterPosition[i];
            }
            if (backAnimation)
            {
                int depth;
                View.depth = depth = View.depth - 15;
                SetDepth(depth);
            }
            // After the last frame, Movable is restored only following a further 0.2 s wait.
            StartCoroutine(EnableTimberMove());
        }

        private IEnumerator EnableTimberMove()
        {
            yield return new WaitForSeconds(0.2f);
            Movable = true;
            StopAllCoroutines();
        }

        public void SetDepth(int depth)
        {
            View.depth = depth;
            foreach (var item in Labels)
            {
                item.depth = depth + 1;
            }
        }
    }
}
