/*
 * Plays an intro scene of a boat and water before the naming activity. InitPreloader shows the
 * panel, quiets the music, loads the background, boat and eight water frames, and starts the sea
 * sound and a cat-eyes blink loop. Each ShowPreloader call advances _waterIndex through the water
 * coroutine, then animates the boat to the next waypoint. Each boat move's completion calls
 * ShowPreloader again, until the index passes the waypoint list; LoadActivity then hides and
 * unloads everything and raises OnComplete. InitPreloader must run before ShowPreloader.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Animations.EasingFunction;
using Assets.FenvilorLib.Unity3D.Application;
using NGUI.Scripts.UI;
using UnityEngine;
using Random = UnityEngine.Random;
using FenvilorLib = Assets.FenvilorLib;

namespace letters.Scripts.Pages.Naming
{
	public class NamingPreloader : MonoBehaviour
	{
		public UITexture Background;
		public UITexture Boat;
		public UITexture Water;
		public UIAtlas BoatAtlasStart;
		public UISprite CatEyes;
		public GameObject PreloaderPanel;
		public Action OnComplete;
		public AnimationCurve SubmarineCurve;

		/// <summary>
		/// Water frames are loaded as "activity_1_water_1" through "activity_1_water_8".
		/// </summary>
		private const int AmountSpriteWater = 8;
		/// <summary>
		/// The boat move time in milliseconds, or 5 seconds per stage.
		/// </summary>
		private const double Duration = 5000;

		private int _waterIndex;
		private Storyboard _animation;
		private readonly List<Texture> _waterTextures = new List<Texture>();

		/// <summary>
		/// For stage k, entry k - 1 is where the boat is placed and entry k is its target.
		/// </summary>
		private readonly List<Vector3> _animationPosition = new List<Vector3>
		{
			new Vector3(280, -100, 0),
			new Vector3(0, -1330, 0)
		};

		public void InitPreloader()
		{

			PreloaderPanel.SetActive(true);
		    ((Application)EntryPointBase.Current).AppMediaPlayer.MakeBackgroundMusicQuiet();
			 _waterIndex = 0;
			BoatAtlasStart = EntryPointBase.ResourcesLoader.Load<GameObject>("Images/Naming/Boat/NamingBoatAtlas").GetComponent<UIAtlas>();
			// The boat waits off to the right at x = 1500 until the first ShowPreloader places it.
			Boat.gameObject.transform.localPosition = new Vector3(1500, 0, 0);
			var boatTexture = EntryPointBase.ResourcesLoader.Load<Texture>("Images/Naming/Boat/cut_activity_1_cat");
			if (boatTexture != null) Boat.mainTexture = boatTexture;

			((Application)EntryPointBase.Current).AppMediaPlayer.PlaySeaSound();

			CatEyes.atlas = BoatAtlasStart;
			CatEyes.spriteName = null;

			CreateBackground();
			StartCoroutine(StartEyesAnimation());
			for (var i = 1; i <= AmountSpriteWater; i++)
			{
		        var texture = EntryPointBase.ResourcesLoader.Load<Texture>("Images/Bg/NamingPreloadWater/activity_1_water_" + i);
				_waterTextures.Add(texture);
			}
			// Frame 0 is shown now; each stage's water coroutine steps through frames 1 to 7, 0.5
			// seconds apart, and stays on the last.
			Water.mainTexture = _waterTextures[0];
		}

		public void ShowPreloader()
		{
		    StartCoroutine(StartWaterAnimation());
			// The first call raises the index to 1, placing the boat at (280, -100) and moving it
			// to (0, -1330). The completion call raises it to 2, which reaches the list's count
			// and ends the preloader.
			if (_waterIndex > 8 || _waterIndex >= _animationPosition.Count)
			{
				if (_animation != null)
				{
					Destroy(_animation);
					_animation = null;
				}
				LoadActivity();

			}
			// The boat is snapped to the current stage's starting waypoint, and the diving sound
			// plays only at stage 1.
			if (_waterIndex > 0 && _waterIndex <= _animationPosition.Count)
			{
				Boat.transform.localPosition = _animationPosition[_waterIndex-1];
                if (_waterIndex == 1)
                {
                    ((Application)EntryPointBase.Current).AppMediaPlayer.PlaySound("Acts/Naming/sub_diving");
                }
			}
			// This returns without animating once no next waypoint exists, which ends the
			// completion chain.
			StartBoatAnimation();
		}

		public void UnloadResources()
		{
			StopAllCoroutines();
			foreach(var texture in _waterTextures)
			{
				EntryPointBase.ResourcesLoader.Unload(texture);
			}
			_waterTextures.Clear();
			if(_animation != null) _animation.Stop();
			EntryPointBase.ResourcesLoader.Unload(Background.mainTexture);
			EntryPointBase.ResourcesLoader.Unload(Boat.mainTexture);
		}

		private void HidePreloader()
		{
            ((Application)EntryPointBase.Current).AppMediaPlayer.StopAllSounds();
			StopAllCoroutines();
            UnloadResources();
            PreloaderPanel.SetActive(false);
		}

		private void CreateBackground() {
			Background.mainTexture =EntryPointBase.ResourcesLoader.Load<Texture>("Images/BG/activity_1_bg_1");
		    Background.depth = 12;
		}

		private IEnumerator StartEyesAnimation()
		{
			while (true)
			{
				CatEyes.gameObject.SetActive(false);
				// Random.Range on ints excludes the maximum, so the eyes stay closed for 2.4 to
				// 3.399 s, then show two frames of 120 to 159 ms each.
				yield return new WaitForSeconds(Random.Range(2400, 3400) / 1000f);
				CatEyes.spriteName = "cut_activity_1_cat_eyes_1";
			    CatEyes.gameObject.SetActive(true);
				yield return new WaitForSeconds(Random.Range(120, 160) / 1000f);
				CatEyes.spriteName = "cut_activity_1_cat_eyes_2";
				yield return new WaitForSeconds(Random.Range(120, 160) / 1000f);
			}
		}

		private IEnumerator StartWaterAnimation()
		{
			// StartCoroutine runs the body up to the first yield immediately, so ShowPreloader's
			// checks already see the new index.
			_waterIndex++;
			for (var i = 1; i < _waterTextures.Count; i++)
			{
					yield return new WaitForSeconds(0.5f);
					yield return new WaitForEndOfFrame();
					Water.mainTexture = _waterTextures[i];
			}
		}

		private void StartBoatAnimation()
		{
			if (_animationPosition.Count <= _waterIndex || _waterIndex < 1) return;
			Utilities.DestroyAnimations(_animation);
			_animation = gameObject.AddComponent<Storyboard>();
			var positionAnimation = new Vector3Animation
			{
				RepeatForever = false,
				AutoReverse = false,
				Duration = TimeSpan.FromMilliseconds(Duration),
				From = Boat.transform.localPosition,
				To = _animationPosition[_waterIndex],
				EasingFunction = new FenvilorLib.Unity3D.Animations.EasingFunction.CurveEase {Curve = SubmarineCurve }
			};
			positionAnimation.Tick += value =>
			{
				Boat.transform.localPosition = (Vector3)value;
			};
			_animation.Children.Add(positionAnimation);
			// Completion re-enters ShowPreloader, advancing to the next stage.
			_animation.Completed += (sender, args)=> ShowPreloader();
			_animation.Begin();
		}

		private void LoadActivity()
		{
			HidePreloader();
			if (OnComplete != null) OnComplete();
		}
	}
}
