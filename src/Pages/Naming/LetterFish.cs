/*
 * Slides a letter fish between three points using 1.4-second cubic ease-in-out moves. Show snaps
 * it to StartPosition, glides it to TargetPosition, then runs the caller's callback. Hide glides
 * it on to EndPosition and destroys the object. Disabling the object also destroys it, so each
 * instance is used only once.
 */
using System;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Animations.EasingFunction;
using UnityEngine;
using EasingFunction = Assets.FenvilorLib.Unity3D.Animations.EasingFunction;

namespace letters.Scripts.Pages.Naming
{
	public class LetterFish : MonoBehaviour 
	{
		public Vector2 StartPosition;
		public Vector2 TargetPosition;
		public Vector2 EndPosition;
		private Storyboard _storyboard;

		private void OnDisable()
		{
			Destroy(gameObject);
		}

		public void Show(Action callback)
		{
			transform.localPosition = StartPosition;
			StartAnimation(StartPosition, TargetPosition, callback);
		}

		public void Hide()
		{
			StartAnimation(TargetPosition, EndPosition, () => Destroy(gameObject));
		}

		private void StartAnimation(Vector2 from, Vector2 to, Action callback = null)
		{
			// Each move adds a fresh Storyboard that removes itself when stopped.
			_storyboard = gameObject.AddComponent<Storyboard>();
			_storyboard.IsDestroyOnStop = true;
			var positionAnimation = new Vector2Animation
			{
				Duration = TimeSpan.FromSeconds(1.4),
				From = from,
				EasingFunction = new CubicEase { EasingMode = EasingFunction.EasingMode.EaseInOut },
				To = to
			};
			positionAnimation.Tick += value =>
			{
				// Assigning a Vector2 to localPosition sets z to 0.
				transform.localPosition = (Vector2) value;
			};
			_storyboard.Completed += (sender, args) =>
			{
				if (callback != null) callback();
			};
			_storyboard.Children.Add(positionAnimation);
			_storyboard.Begin();
		}
	}
}
