/*
 * Turns a horizontal drag on the handle into a tilt, and can also play a "ghost" hint. A drag past
 * 30 pixels tilts the handle left or right and reports the direction through StartAction, then
 * swings it back to centre. Move with ghost = true rotates a separate ghost object there and back
 * instead, fading its texture with the angle, and does not raise StartAction. All rotation runs
 * through one Storyboard held in _animation, which StopHint stops before the ghost is reset and
 * hidden.
 */
using System;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Animations.EasingFunction;
using NGUI.Scripts.UI;
using UnityEngine;
using letters.Scripts.Service;

namespace letters.Scripts.Pages.Naming
{
	public class HandleController : MonoBehaviour 
	{
		public BoxCollider BoxCollider;
		public UITexture GhostTexture;
		public Transform GhostObject;
		public Action OnHandleDown;
		public Action OnHandlePress;
		public Action<HandleDirection> StartAction;

		/// <summary>
		/// Drag origin in screen pixels; it is null until the first drag event after a press.
		/// </summary>
		private Vector2? _startSwipePosition;
		private Storyboard _animation;
		/// <summary>
		/// Each value is written as the z of a Quaternion(0, 0, v, 1): ToLeft is positive, ToRight
		/// negative and ToCenter upright.
		/// </summary>
		private readonly Dictionary<HandleDirection,float> _targetPositions = new Dictionary<HandleDirection, float>
		{
			{ HandleDirection.ToLeft,0.75f },
			{ HandleDirection.ToRight,-0.75f },
			{ HandleDirection.ToCenter,0} 
		};
		
		private void OnDisable()
		{
			// OnDrag checks this collider, so disabling ignores drags until it is re-enabled; the
			// rotation reset straightens the handle.
			BoxCollider.enabled = false;
			transform.rotation = Quaternion.identity;
			StopHint();
		}

		private void OnPress(bool isPressed)
		{
			if (isPressed) return;
			// Releasing clears the origin so the next drag measures from a fresh point.
			_startSwipePosition = null;
		}

		private void OnDrag()
		{
			if (!BoxCollider.enabled) return;
			// The first drag event only records where the drag began.
			if (_startSwipePosition == null)
			{
				_startSwipePosition = UICamera.currentTouch.pos;
				return;
			}
			var currentPosition = UICamera.currentTouch.pos;
			// Start minus current: dragging from x = 100 to x = 140 gives -40, whose magnitude
			// passes 30, and the negative sign selects ToLeft.
			var currentSwipePosition = _startSwipePosition - currentPosition;
			if (!(Math.Abs(currentSwipePosition.Value.x) > 30)) return;
			// Clearing the origin means a continuing drag must travel another 30 pixels to trigger
			// again.
			_startSwipePosition = null;
			Move(currentSwipePosition.Value.x < 0 ? HandleDirection.ToLeft : HandleDirection.ToRight);
			if (OnHandlePress != null) OnHandlePress();
		}

		public void HandlePress()
		{
			if (OnHandleDown != null) OnHandleDown();
		}

		public void Move(HandleDirection type, bool ghost=false)
		{
			// Any running animation is stopped first, which also resets and hides the ghost.
			if(_animation!=null) StopHint();
			_animation = gameObject.AddComponent<Storyboard>();
			_animation.IsDestroyOnStop = true;
			var ghostTransform = GhostObject.transform;
			var rotationAnimation = new DoubleAnimation
			{
				Duration = TimeSpan.FromSeconds(ghost ? 1.4f : 1f),
				// z / w undoes the normalising of the stored rotation, giving back the value the
				// Tick wrote.
				From = ghost ? ghostTransform.rotation.z / ghostTransform.rotation.w : transform.rotation.z / transform.rotation.w,
				AutoReverse = ghost,
				To = _targetPositions[type]
			};
			if (ghost)
			{
				GhostObject.gameObject.SetActive(true);
				GhostTexture.enabled = true;
				GhostTexture.alpha = 0;
			}else
			{
				GhostTexture.enabled = false;
				GhostTexture.alpha = 0;
			}
			rotationAnimation.Tick += value =>
			{
				if (!ghost)
				{
					transform.rotation = new Quaternion(0,0,(float)value,1);
				}else
				{
				    var alphaValue = (float) value;
                    // Alpha follows the magnitude of the angle, so with AutoReverse the ghost
                    // fades in as it tilts and fades out as it returns.
                    GhostTexture.alpha = Math.Abs(alphaValue);
					ghostTransform.rotation = new Quaternion(0,0,(float)value,1);
				}
			};
			_animation.Completed += (sender, args) =>
			{
				// A real left or right move chains a return to centre; a centre move or a ghost
				// hint ends by stopping and hiding the ghost.
				if (type != HandleDirection.ToCenter&&!ghost)
				{
					Move(HandleDirection.ToCenter);
					return;
				}
				StopHint();
			};
			_animation.Children.Add(rotationAnimation);
			_animation.Begin();
		    if (!ghost)
		    {
                // StartAction is called without a null check, so it must be assigned before any
                // non-ghost Move, including the automatic ToCenter return.
                StartAction(type);
		    }
		}
		
		private void StopHint()
		{
			if(_animation) _animation.Stop();
			GhostObject.transform.rotation = Quaternion.identity;
			GhostObject.gameObject.SetActive(false);
		}
	}
}
