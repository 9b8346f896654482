/*
 * Moves one bubble sprite up the screen once per Init, mirroring its start height and playing its
 * attached sound. AnimationShow stays true during the flight so that BubbleFactory's timer can
 * find idle bubbles.
 */
namespace letters.Scripts
{
	using System;
	using Assets.FenvilorLib.Unity3D.Animations;
	using Assets.FenvilorLib.Unity3D.Animations.EasingFunction;
	using Assets.FenvilorLib.Unity3D.Timer;
	using NGUI.Scripts.UI;
	using UnityEngine;
	using Random = UnityEngine.Random;

	public class Bubble : MonoBehaviour
	{
		private Storyboard _bubbleAnimation;

		public bool AnimationShow = false;
		public void Init(Vector3 positionStart)
		{
			// Example: a start y of -960 gives an end y of 960, with x kept.
			Vector3 positionEnd = new Vector3(positionStart.x, (-positionStart.y), 0);
			BubbleAnimation(positionStart, positionEnd);
		}

		private void BubbleAnimation(Vector3 from, Vector3 to)
		{
			Utilities.DestroyAnimations(_bubbleAnimation);
			AudioSource bubbleAudio = GetComponent<AudioSource>();
			if (bubbleAudio != null)
			{
				bubbleAudio.Play();
			}
			AnimationShow = true;
			_bubbleAnimation = gameObject.AddComponent<Storyboard>();

			transform.localPosition = from;

			// Each flight lasts a random 5000 to 7999 ms, because integer Range excludes its upper
			// bound, and the sine ease-in starts slow and speeds up.
			var animationY = new DoubleAnimation
				{
					RepeatForever = false,
					AutoReverse = false,
					Duration = TimeSpan.FromMilliseconds(Random.Range(5000, 8000)),
					From = from.y,
					To = to.y,
					EasingFunction = new SineEase
						{
							EasingMode = EasingMode.EaseIn
						}
				};
			animationY.Tick += value =>
			{
				// The shared BubbleFactory.DisplacementX is added to x on every tick, so a nonzero
				// value keeps drifting the bubble sideways for the whole rise.
				transform.localPosition = new Vector3(transform.localPosition.x, (float)value, 0) + new Vector3(BubbleFactory.DisplacementX, 0, 0);
			};
			_bubbleAnimation.Completed += (sender, args) =>
			{
				// Cleared only on completion, which frees the bubble for the factory's next
				// launch.
				AnimationShow = false;
			};

			_bubbleAnimation.Children.Add(animationY);
			_bubbleAnimation.Begin();
		}
	}
}
