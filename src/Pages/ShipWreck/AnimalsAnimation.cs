/*
 * Runs the ambient sea-creature motion on the shipwreck page. The crab swings back and forth along
 * X and the seahorse bobs along Y, each on an endless auto-reversing Storyboard. Each jellyfish
 * makes a one-way rise that restarts itself when it completes. The fish and the turtle cross the
 * screen through Fish components and are relaunched from their AnimationCompleted events. OnEnable
 * starts all of it, and OnDisable tears down the jellyfish, seahorse and fish animations and
 * cancels pending fish starts. _jellyfishAnimations is indexed in step with Jellyfishes.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Animations.EasingFunction;
using UnityEngine;

namespace letters.Scripts.Pages.ShipWreck
{
    public class AnimalsAnimation : MonoBehaviour
    {
        public Transform Crab;
        public Transform Seahorse;
        public Transform Turtle;
        public List<Transform> Jellyfishes;
        public List<Fish> Fishes;

        private Storyboard _crabAnimation;
        private Storyboard _seahorseAnimation;
        private Fish _turtleAnimation;
        /// <summary>
        /// Crossings run between x = -1200 and +1200, and y bounds the random crossing height: the
        /// int overload of Random.Range gives 0 to 299.
        /// </summary>
        private Vector3 _fishPosition = new Vector3(1200, 300);

        private readonly List<Storyboard> _jellyfishAnimations = new List<Storyboard>();

        /// <summary>
        /// Fish sizes to pick from, applied to both axes, with X negated for fish that travel the
        /// other way.
        /// </summary>
        private readonly float[] _scales = {0.3f, 0.6f, 1f};
        private bool _fishesSubscribed;

        private void OnEnable()
        {
            CrabAnimationX(400, 600, 3000);
            SeahorseAnimationY(-100, 200, 4000);
            TurtlesAnimation();

            // Any Storyboards still listed are removed as components before the list is rebuilt
            // for this enable.
            foreach (var animation in _jellyfishAnimations)
            {
                Destroy(animation);
            }

            _jellyfishAnimations.Clear();

            for (var index = 0; index < Jellyfishes.Count; index++)
            {
                // The slot must exist before JellyfishAnimationY reads and assigns
                // _jellyfishAnimations[index].
                _jellyfishAnimations.Add(null);
                // Each jellyfish takes 8000 to 19999 ms, drawn once per enable and reused by every
                // restart of that jellyfish.
                JellyfishAnimationY(-900, 900, Random.Range(8000, 20000), index);
            }

            // Five fish are started by index, so Fishes needs at least five entries.
            for (int i = 0; i < 5; i++)
            {
                StartCoroutine(CreateFish(i));
                // A per-iteration copy, so each handler relaunches its own fish and not the loop's
                // final index.
                var index = i;
                // Added on the first enable only, so one completion starts one CreateFish.
                if (_fishesSubscribed) continue;
                Fishes[i].AnimationCompleted += (sender, args) =>
                {
                    // The fish is shown again, then sent on a new crossing after a fresh random
                    // delay.
                    Fishes[index].gameObject.SetActive(true);
                    StartCoroutine(CreateFish(index));
                };
            }
            _fishesSubscribed = true;
        }

        private IEnumerator CreateFish(int index)
        {
            // The int overload waits a whole 1 to 19 seconds, so the fish do not all start
            // together.
            yield return new WaitForSeconds(Random.Range(1, 20));
            Fishes[index].gameObject.SetActive(true);
            // The integer range excludes its upper bound, so any of the three scales is chosen.
            var scale = Random.Range(0, _scales.Length);
            // Start and end lie on opposite edges, each with its own random height, so the path
            // can slope.
            Vector3 start = new Vector3(-_fishPosition.x, Random.Range(0, (int) _fishPosition.y));
            Vector3 end = new Vector3(_fishPosition.x, Random.Range(0, (int) _fishPosition.y));
            // Even indexes face right and go start to end. Odd ones are mirrored and go end to
            // start. Example: index 3 with scale index 1 gives localScale (-0.6, 0.6).
            var rotation = index % 2 == 0;
            Fishes[index].transform.localScale =
                new Vector2((rotation ? 1 : -1)*_scales[scale], 1*_scales[scale]);
            if (rotation)
            {
                Fishes[index].Init(start, end, 1, 0.6f);
            }
            else
            {
                Fishes[index].Init(end, start, 1, 0.3f);
            }
        }

        private void OnDisable()
        {
            foreach (var animation in _jellyfishAnimations)
            {
                Utilities.DestroyAnimations(animation);
            }
            _jellyfishAnimations.Clear();
            Utilities.DestroyAnimations(_seahorseAnimation);
            // A fish's crossing ends here too, so it cannot complete after the next enable has
            // started the fish again.
            foreach (var fish in Fishes)
            {
                Utilities.DestroyAnimations(fish.AnimationX, fish.AnimationY);
            }
            // Cancels pending CreateFish delays, so no fish is activated while the page is
            // disabled.
            StopAllCoroutines();
        }

        /// <summary>
        /// Replaces any earlier seahorse Storyboard. The auto-reversing endless run with (-100,
        /// 200, 4000) moves y from -100 to 200 in 4 s and back, eased at both ends.
        /// </summary>
        private void SeahorseAnimationY(float positionStart, float positionEnd, float time)
        {
            Utilities.DestroyAnimations(_seahorseAnimation);
            _seahorseAnimation = gameObject.AddComponent<Storyboard>();

            var animation = new DoubleAnimation
            {
                RepeatForever = true,
                AutoReverse = true,
                Duration = System.TimeSpan.FromMilliseconds(time),
                From = positionStart,
                To = positionEnd,
                EasingFunction = new QuadraticEase() { EasingMode = EasingMode.EaseInOut },
            };

            animation.Tick += (value) =>
            {
                // Only y is animated; x is kept from the current position.
                Seahorse.localPosition = new Vector3(Seahorse.localPosition.x, (float) value);
            };

            _seahorseAnimation.Children.Add(animation);
            _seahorseAnimation.Begin();
        }

        /// <summary>
        /// A single non-repeating run. Its Completed handler calls this method again with the same
        /// arguments, which removes the finished Storyboard and adds a new one. The jellyfish
        /// therefore rises from -900 to 900 and then jumps back to -900 on every cycle.
        /// </summary>
        private void JellyfishAnimationY(float positionStart, float positionEnd, float time, int index)
        {
            Utilities.DestroyAnimations(_jellyfishAnimations[index]);
            _jellyfishAnimations[index] = gameObject.AddComponent<Storyboard>();

            var animation = new DoubleAnimation
            {
                RepeatForever = false,
                AutoReverse = false,
                Duration = System.TimeSpan.FromMilliseconds(time),
                From = positionStart,
                To = positionEnd,
                EasingFunction = new QuadraticEase() { EasingMode = EasingMode.EaseInOut },
            };

            animation.Tick += (value) =>
            {
                Jellyfishes[index].localPosition = new Vector3(Jellyfishes[index].localPosition.x, (float) value);
            };

            _jellyfishAnimations[index].Children.Add(animation);
            _jellyfishAnimations[index].Completed += (sender, args) =>
            {
                JellyfishAnimationY(positionStart, positionEnd, time, index);
            };
            _jellyfishAnimations[index].Begin();
        }

        /// <summary>
        /// The same endless back-and-forth as the seahorse, but along X from 400 to 600 over 3000
        /// ms, with y kept.
        /// </summary>
        private void CrabAnimationX(float positionStart, float positionEnd, float time)
        {
            Utilities.DestroyAnimations(_crabAnimation);
            _crabAnimation = gameObject.AddComponent<Storyboard>();

            var animation = new DoubleAnimation
            {
                RepeatForever = true,
                AutoReverse = true,
                Duration = System.TimeSpan.FromMilliseconds(time),
                From = positionStart,
                To = positionEnd,
                EasingFunction = new Linear { EasingMode = EasingMode.EaseInOut },
            };

            animation.Tick += (value) =>
            {
                Crab.localPosition = new Vector3((float) value, Crab.localPosition.y);
            };

            _crabAnimation.Children.Add(animation);
            _crabAnimation.Begin();
        }

        /// <summary>
        /// The Fish component is added on the first call only, and its completion handler calls
        /// this method again. Each crossing therefore picks a new direction. Random.Range(0, 2)
        /// yields 0 or 1: a 1 goes left to right with X scale -100, and a 0 goes right to left with
        /// 100. Either way the turtle moves between heights 100 and 150.
        /// </summary>
        private void TurtlesAnimation()
        {
            var scale = Random.Range(0, 2);
            var start = new Vector3(-_fishPosition.x, 100);
            var end = new Vector3(_fishPosition.x, 150);
            if (_turtleAnimation == null)
            {
                _turtleAnimation = (Fish) Turtle.gameObject.AddComponent(typeof(Fish));
                _turtleAnimation.AnimationCompleted += (sender, args) =>
                {
                    Turtle.gameObject.SetActive(true);
                    TurtlesAnimation();
                };
            }
            if (scale == 1)
            {
                _turtleAnimation.Init(start, end, 15000);
                Turtle.localScale = new Vector3(-100, 100, 1);
            }
            else
            {
                _turtleAnimation.Init(end, start, 15000);
                Turtle.localScale = new Vector3(100, 100, 1);
            }
        }
    }
}
