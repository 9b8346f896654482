/*
 * Shows the current letter as uppercase and lowercase labels on two buttons. Tapping either button
 * raises its action, plays a touch sound and pulses that button's scale, then raises
 * OnLetterScale. CompleteAnimation slides the pair to a given point over one second, then brings
 * it back from the opposite side to its starting position with CurrentLetter, raising
 * OnLetterMoveComplete. LettersAnimate is true during these slides, and taps are ignored while a
 * slide or pulse storyboard is enabled.
 */
using System;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Animations.EasingFunction;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using NGUI.Scripts.UI;
using UnityEngine;
using Color = UnityEngine.Color;
using Random = UnityEngine.Random;
using EasingFunction = Assets.FenvilorLib.Unity3D.Animations.EasingFunction;

namespace letters.Scripts.Pages.Naming
{
	public class LettersController : MonoBehaviour {

		public UIButtonSimple BigLetterButton;
		public UIButtonSimple SmallLetterButton;
		public UILabel BigLetter;
		public UILabel SmallLetter;
		public bool LettersAnimate;
		public char CurrentLetter;
		public Action BigLetterAction;
		public Action SmallLetterAction;
		public Action OnLetterMoveComplete;
		public Action OnLetterScale;
		private Storyboard _animationShift;
		private Storyboard _animation;

		private Vector3 _from;
		private Vector3 _to;
		private MediaPlayer _mediaPlayer;
		public Vector3 LettersStartPos;

		private void Awake()
		{
			// The cast requires the current entry point to be an Application.
			_mediaPlayer = ((Application)EntryPointBase.Current).AppMediaPlayer;
			var buttonScale = BigLetterButton.transform.localScale;
			// The pulse range comes from the big button's scale and is reused for both buttons; a
			// scale of (2, 2, 1) pulses to (2.6, 2.6, 1.2).
			_from = new Vector3(buttonScale.x, buttonScale.y, 1f);
			_to = new Vector3(1.3f*buttonScale.x, 1.3f*buttonScale.y, 1.2f);
			// The resting position is captured once, and every slide-in returns to it.
			LettersStartPos = transform.localPosition;
		}

		private void Start()
		{
			// Taps are blocked while the slide storyboard is enabled.
			BigLetterButton.Click+= (sender, args) =>
			{
				if(!_animationShift.IsEnabled) OnBigLetterClick();
			};
			SmallLetterButton.Click+= (sender, args) =>
			{
				if(!_animationShift.IsEnabled) OnSmallLetterClick();
			};
		}

		private void OnDisable()
		{
			Utilities.DestroyAnimations(_animation, _animationShift);
		}

		private void OnBigLetterClick()
		{
			// A pulse still in progress blocks a second tap.
			if (_animation != null && _animation.IsEnabled) return;
			if (BigLetterAction != null) BigLetterAction();
			StartLetterScale(BigLetterButton.gameObject);
		}

		private void OnSmallLetterClick()
		{
			if (_animation != null && _animation.IsEnabled) return;
			if (SmallLetterAction != null) SmallLetterAction();
			StartLetterScale(SmallLetterButton.gameObject);
		}

		private void StartLetterScale(GameObject letter)
		{
			// The previous pulse is removed before a new storyboard goes onto the tapped letter.
			Utilities.DestroyAnimations(_animation);
            _mediaPlayer.PlaySound("Acts/Naming/letter_touch");
			_animation = letter.AddComponent<Storyboard>();
			var scaleAnimation = new Vector3Animation
			{
				RepeatForever = false,
				AutoReverse = true,
				Duration = TimeSpan.FromMilliseconds(300f),
				From = _from,
				To = _to,
				EasingFunction = new QuinticEase() { EasingMode = EasingFunction.EasingMode.EaseIn }
			};
			scaleAnimation.Tick += value =>
			{
				letter.transform.localScale = (Vector3)value;
			};
			_animation.Completed += (sender, args) =>
			{
				if (OnLetterScale != null) OnLetterScale();
			};
			_animation.Children.Add(scaleAnimation);
			_animation.Begin();
		}

		/// <summary>
		/// Labels are reset to CurrentLetter and turned white before the slide begins, so the new
		/// letter is already visible as it enters.
		/// </summary>
		private void StartAnimation(Vector3 from, Vector3 to)
		{
			    LettersAnimate = true;
		        SmallLetter.color = Color.white;
		        BigLetter.color = Color.white;
                BigLetter.text = CurrentLetter.ToString().ToUpper();
                SmallLetter.text = CurrentLetter.ToString();
                Utilities.DestroyAnimations(_animationShift);
                _animationShift = gameObject.AddComponent<Storyboard>();
                var positionAnimation = new Vector3Animation
                {
                    RepeatForever = false,
                    AutoReverse = false,
                    Duration = TimeSpan.FromMilliseconds(1000f),
                    From = from,
                    To = to,
                    EasingFunction = new Linear() { EasingMode = EasingFunction.EasingMode.EaseIn }
                };
                positionAnimation.Tick += value =>
                {
                    transform.localPosition = (Vector3)value;
                };
                _animationShift.Completed += (sender, args) =>
                {
					LettersAnimate=false;
                    if (OnLetterMoveComplete != null) OnLetterMoveComplete();
                };
                _animationShift.Children.Add(positionAnimation);
                _animationShift.Begin();
		}

		public void CompleteAnimation(Vector3 from, Vector3 to)
		{
			Utilities.DestroyAnimations(_animationShift);
			_animationShift = gameObject.AddComponent<Storyboard>();
			LettersAnimate = true;
			var positionAnimation = new Vector3Animation
			{
				RepeatForever = false,
				AutoReverse = false,
				Duration = TimeSpan.FromMilliseconds(1000f),
				From = from,
				To = to,
				EasingFunction = new Linear() {EasingMode = EasingFunction.EasingMode.EaseIn}
			};
			positionAnimation.Tick += value =>
			{
				transform.localPosition = (Vector3) value;
			};
			_animationShift.Completed += (sender, args) =>
			{
				// The pair re-enters from the side opposite its exit; for example, to.x = 1200
				// gives direction -1, so with an x scale of 1 it starts at (-1024, start y, 0).
				var direction = to.x >= 0 ? -1 : 1;
				// LettersAnimate is false only briefly here, because StartAnimation sets it back
				// to true.
				LettersAnimate = false;
				StartAnimation(new Vector3(1024f * transform.localScale.x * direction, LettersStartPos.y, 0), LettersStartPos);
			};
			_animationShift.Children.Add(positionAnimation);
			_animationShift.Begin();

		}

		/// <summary>
		/// Only the labels change here; the slide-in after CompleteAnimation uses CurrentLetter,
		/// not this argument.
		/// </summary>
		public void SetLetters(char letter)
		{
			BigLetter.text = letter.ToString().ToUpper();
			SmallLetter.text = letter.ToString();
			SmallLetter.color = Color.white;
			BigLetter.color = Color.white;

		}
		
		public void ClearLetters()
		{
			// Colours are left as they were; only the text is emptied.
			BigLetter.text = string.Empty;
			SmallLetter.text = string.Empty;
		}
	}
}
