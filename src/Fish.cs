/*
 * Drives one fish across the screen with two storyboards. A linear X storyboard moves the fish by
 * per-tick deltas plus DisplacementX scaled by a coefficient, and a looping sine Y storyboard bobs
 * it between randomised heights. When X ends within 95% of the target, the fish is hidden and
 * AnimationCompleted is raised; otherwise X restarts over the remaining distance. Fish given a
 * label and hook collider report a catch through FishCatching, and IncorrectFishShift plays a
 * separate two-step exit that flings the fish up-left, then slides it off the left edge and hides
 * it.
 */
namespace letters.Scripts
{
	using System;
	using Assets.FenvilorLib.Unity3D.Animations;
	using Assets.FenvilorLib.Unity3D.Animations.EasingFunction;
	using NGUI.Scripts.Internal;
	using NGUI.Scripts.UI;
	using letters.Spine.Unity;
	using UnityEngine;
	using Random = UnityEngine.Random;

	public class Fish : MonoBehaviour
	{
		/// <summary>
		/// Added on every X tick, so a nonzero value keeps shifting the fish while set; each Init
		/// resets it to zero.
		/// </summary>
		[HideInInspector]
		public float DisplacementX;
		private Vector2 _screenSize = new Vector2(2048.0f, 1536.0f);
		private const float TimeX = 12000.0f;
		[HideInInspector]
		public Storyboard AnimationX;
		[HideInInspector]
		public Storyboard AnimationY;
		public event EventHandler AnimationCompleted;
		public Action<GameObject, string> FishCatching;
		public UILabel Label;
		public SkeletonAnimation Skeleton;

		/// <summary>
		/// Divides the X duration: 2 makes the crossing twice as fast.
		/// </summary>
		private int _sizeCoeff;
		/// <summary>
		/// Divides the Y bob period and multiplies DisplacementX on each X tick.
		/// </summary>
		private float _displacementCoeff;
		private string _label;
		private BoxCollider _hookCollider;

		/// <summary>
		/// Only this overload sets the label and hook collider that OnTriggerEnter needs.
		/// </summary>
		public void Init(Vector3 positionStart, Vector3 positionEnd, string label, BoxCollider hookCollider)
		{
			_sizeCoeff = 1;
			_displacementCoeff = 1;
			DisplacementX = 0f;	
			_label = label;
			transform.localPosition = positionStart;
			_hookCollider = hookCollider;
			FishAnimationX(positionStart.x, positionEnd.x, TimeX);
			GeneratorForY(positionStart.y, positionEnd.y);
		}

		public void Init(Vector3 positionStart, Vector3 positionEnd, float time)
		{
			_displacementCoeff = 1;
			_sizeCoeff = 1;
			DisplacementX = 0f;
			transform.localPosition = positionStart;
			FishAnimationX(positionStart.x, positionEnd.x, time);
			GeneratorForY(positionStart.y, positionEnd.y);
		}

		public void Init(Vector3 positionStart, Vector3 positionEnd, int sizeCoeff, float displacementCoeff)
		{
			_displacementCoeff = displacementCoeff;
			_sizeCoeff = sizeCoeff;
			DisplacementX = 0f;
			transform.localPosition = positionStart;
			FishAnimationX(positionStart.x, positionEnd.x, TimeX);
			GeneratorForY(positionStart.y, positionEnd.y);
		}

		public void IncorrectFishShift()
		{
			// z carries an angle, not depth: the Tick applies it as the Z Euler rotation, turning
			// from 90 to 0 degrees while moving to about (-819.2, 341.3).
			var positionStart = new Vector3(0, _screenSize.y / 3, 90);
			var positionEnd = new Vector3(-2*_screenSize.x / 5, _screenSize.x / 6, 0);
			Storyboard storyboard = gameObject.AddComponent<Storyboard>();
			var animationVector3 = new Vector3Animation
				{
					RepeatForever = false,
					AutoReverse = false,
					Duration = TimeSpan.FromMilliseconds(1500),
					From = positionStart,
					To = positionEnd,
					EasingFunction = new PowerEase
						{
							Power = 3,
							EasingMode = EasingMode.EaseOut
						}
				};

			animationVector3.Tick += value =>
			{
				Vector3 val = (Vector3)value;
				transform.localPosition = new Vector3(val.x, val.y, 0);
				transform.eulerAngles = new Vector3(0, 0, val.z);
			};
			storyboard.Completed += (sender, args) =>
			{
				// Chained on completion so the slide-off starts from wherever the first move
				// ended.
				IncorrectFishShift2();
			};
			storyboard.Children.Add(animationVector3);
			storyboard.Begin();
		}

		private void IncorrectFishShift2()
		{
			var widget = gameObject.GetComponent<UIWidget>();
			var positionStart = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
			// Ends one sprite width past the left edge at -1024, so the fish is fully off screen
			// before it is hidden.
			var positionEnd = new Vector3(-_screenSize.x / 2 - widget.width, transform.localPosition.y, 0);
			Storyboard storyboard = gameObject.AddComponent<Storyboard>();
			var animationVector3 = new Vector3Animation
				{
					RepeatForever = false,
					AutoReverse = false,
					Duration = TimeSpan.FromMilliseconds(1000),
					From = positionStart,
					To = positionEnd,
					EasingFunction = new PowerEase
						{
							Power = 1,
							EasingMode = EasingMode.EaseIn
						}
				};

			animationVector3.Tick += value =>
			{
				Vector3 val = (Vector3) value;
				transform.localPosition = new Vector3(val.x, val.y, 0);
				transform.eulerAngles = new Vector3(0, 0, val.z);
			};
			storyboard.Completed += (sender, args) =>
			{
				gameObject.SetActive(false);
			};
			storyboard.Children.Add(animationVector3);
			storyboard.Begin();
		}

		private void OnAnimationCompleted()
		{
			if (AnimationCompleted != null)
				AnimationCompleted(this, EventArgs.Empty);
		}

		/// <summary>
		/// Only fish given a hook collider react; both colliders are disabled first so one catch
		/// fires FishCatching once.
		/// </summary>
		private void OnTriggerEnter(Collider other)
		{
			if (_hookCollider != null)
			{
				_hookCollider.enabled = false;
				gameObject.GetComponent<BoxCollider>().enabled = false;
				FishCatching(gameObject, _label);
			}
		}

		private void GeneratorForY(float positionStart, float positionEnd)
		{
			// Example: start -300 and end 200 give a start in -299..0 and an end in 200..399; a
			// coin flip then picks which one the bob begins from.
			int positionStart2 = Random.Range(0, Mathf.Abs((int)positionStart));
			int positionEnd2 = Random.Range(Mathf.Abs((int)positionEnd), Mathf.Abs((int)(positionEnd * 2)));
			if (positionStart < 0)
			{
				positionStart2 = -positionStart2;
			}
			if (positionEnd < 0)
			{
				positionEnd2 = -positionEnd2;
			}
			bool direction = Random.Range(0, 2) == 1;
			// One leg lasts 1500 to 2999 ms divided by _displacementCoeff, and AutoReverse with
			// RepeatForever turns it into an endless bob.
			int time = Random.Range(1500, 3000);
			if (direction)
			{
				FishAnimationY(positionStart2, positionEnd2, time);
			}
			else
			{
				FishAnimationY(positionEnd2, positionStart2, time);
			}
		}

		private void FishAnimationX(float positionStart, float positionEnd, float time)
		{
			float displacementX;
			float prev = positionStart;
			// The old X storyboard is destroyed so only the new one keeps adding deltas.
			if (AnimationX != null)
			{
				UnityEngine.Object.Destroy(AnimationX);
			}
			AnimationX = gameObject.AddComponent<Storyboard>();
			var animationX = new DoubleAnimation
				{
					RepeatForever = false,
					AutoReverse = false,
					Duration = TimeSpan.FromMilliseconds(time / _sizeCoeff),
					From = positionStart,
					To = positionEnd,
					EasingFunction = new Linear
						{
							EasingMode = EasingMode.EaseIn
						}
				};

			animationX.Tick += value =>
			{
				// Moving by the change since the last tick, instead of setting x, lets
				// DisplacementX offsets build up on top of the storyboard's path.
				displacementX =  (prev - (float)value);
				transform.localPosition = new Vector3(transform.localPosition.x - displacementX + DisplacementX* _displacementCoeff, transform.localPosition.y, 0);
				prev = (float)value;
					
			};
			AnimationX.Completed += (sender, args) =>
			{
				// Example: start -1200, end 1200, time 12000. Finishing at x 1000 misses 1140
				// (95%), so X restarts from 1000 for |200/2400| * 12000 = 1000 ms, again divided
				// by _sizeCoeff.
				if ((positionEnd > positionStart && transform.localPosition.x >= positionEnd * .95f) ||
					(positionEnd < positionStart && transform.localPosition.x <= positionEnd * .95f))
				{
					// Y is stopped before hiding so its looping storyboard no longer moves the
					// fish.
					AnimationY.Stop();
					this.gameObject.SetActive(false);
					OnAnimationCompleted();
				}
				else
				{
					float displacement = positionEnd - transform.localPosition.x;
					float tmpTime = Mathf.Abs(displacement / (positionEnd - positionStart)) * time;
					FishAnimationX(transform.localPosition.x, positionEnd, tmpTime);
				}
			};
			AnimationX.Children.Add(animationX);
			AnimationX.Begin();
		}

		private void FishAnimationY(float positionStart, float positionEnd, int time)
		{
			if (AnimationY != null)
			{
				UnityEngine.Object.Destroy(AnimationY);
			}
			AnimationY = gameObject.AddComponent<Storyboard>();
			var animationY = new DoubleAnimation
				{
					RepeatForever = true,
					AutoReverse = true,
					Duration = TimeSpan.FromMilliseconds(time / _displacementCoeff),
					From = positionStart,
					To = positionEnd,
					EasingFunction = new SineEase
						{
							EasingMode = EasingMode.EaseInOut
						}
				};
			animationY.Tick += value =>
			{
				transform.localPosition = new Vector3(transform.localPosition.x, (float)value, 0);
			};
			AnimationY.Children.Add(animationY);
			AnimationY.Begin();
		}
	}
}
