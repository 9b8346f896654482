/*
 * Keeps a static pool of bubble sprites under one container and a looping DispatcherTimer that
 * launches an idle one each interval. Init or InitWithLight loads the atlas and bubble sounds,
 * stores the container and interval, clears the pool, creates the requested number of bubbles and
 * starts the timer. On each tick the timer picks a random pool slot and walks forward, wrapping,
 * to the first bubble whose AnimationShow is false. Bubbles read DisplacementX on every tick, and
 * both init methods reset it to zero.
 */
namespace letters.Scripts
{
	using System;
	using System.Collections.Generic;
	using Assets.FenvilorLib.Unity3D.Application;
	using Assets.FenvilorLib.Unity3D.ResourcesHelpers;
	using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
	using Assets.FenvilorLib.Unity3D.Timer;
	using NGUI.Scripts.UI;
	using UnityEngine;
	using Random = UnityEngine.Random;

	public static class BubbleFactory
	{
		/// <summary>
		/// Fixed 2048x1536 design size: launch x runs from -1024 to 1023 and the bottom edge sits
		/// at -768.
		/// </summary>
		private static Vector2 _screenSize = new Vector2(2048.0f, 1536.0f);
		/// <summary>
		/// Grows to the tallest sprite created so far, so launches start a full bubble height below
		/// the bottom edge.
		/// </summary>
		private static float _bubbleMaxSize = 192;
		public static float DisplacementX = 0f; 
		private static readonly List<Bubble> Bubbles = new List<Bubble>();
		private static readonly List<AudioClip> AudioClipsBubbles = new List<AudioClip>(); 

		public static DispatcherTimer TimerBubbles;

		private static GameObject _containerBubble;
		private static GameObject _go;
		private static UIAtlas _bubbleAtlas;

		private static float _duration;
		private const int AmountBubble = 5;
		private const int AmountSoundBubbles = 3;
		private const string BubblesAtlasPath = "Images/Bubbles/BubblesAtlas";
		private const string BubbleSpriteName = "bubbles_";

		private static void LoadTexture()
		{
			Resources.UnloadUnusedAssets();
			_bubbleAtlas = EntryPointBase.ResourcesLoader.Load<GameObject>(BubblesAtlasPath).GetComponent<UIAtlas>();
			for (int i = 0; i < AmountSoundBubbles; i++)
			{
				int number = i + 1;
				AudioClipsBubbles.Add(EntryPointBase.ResourcesLoader.Load<AudioClip>("Sounds/Bubbles/bubble" + number));
			}
		}

		public static void Init(GameObject containerBubble, GameObject go, float duration, int amountBubbles)
		{
			LoadTexture();
			DisplacementX = 0f; 
			_containerBubble = containerBubble;
			_go = go;
			_duration = duration;
			// Clear runs after the container is replaced, so it empties the new container.
			Clear();

			if (_go != null && _containerBubble != null)
			{
				for (int i = 0; i < amountBubbles; i++)
				{
					// Bubbles are placed at y 1536 here and only moved to the launch point when
					// the timer picks them.
					CreateBubble(new Vector3(0, _screenSize.y, 0));
				}
				StartBubbles();
			}
		}

		public static void InitWithLight(GameObject containerBubble, GameObject go, float duration, int amountBubbles)
		{
			LoadTexture();
			DisplacementX = 0f; 
			_containerBubble = containerBubble;
			_go = go;
			_duration = duration;
			Clear();

			if (_go != null && _containerBubble != null)
			{
				for (int i = 0; i < amountBubbles; i++)
				{
					CreateBubble(new Vector3(0, _screenSize.y, 0));
				}
				StartBubbles();
			}
		}



		public static void Clear()
		{

			if (_containerBubble != null)
			{
				_containerBubble.gameObject.RemoveAllChild();
			}
			Bubbles.Clear();
		}

		private static void StartBubbles()
		{
			// _duration is in milliseconds and becomes the gap between launches.
			var updateInterval = TimeSpan.FromMilliseconds(_duration);
			if (TimerBubbles != null)
			{
				TimerBubbles = _containerBubble.GetComponent<DispatcherTimer>();
			}

			if (TimerBubbles != null)
			{
				TimerBubbles.Interval = updateInterval;
				TimerBubbles.Begin();
			}
			else
			{
				TimerBubbles = _containerBubble.AddComponent<DispatcherTimer>();
				TimerBubbles.Interval = updateInterval;
				TimerBubbles.IsLooped = true;
				TimerBubbles.Tick += (sender, args) =>
				{
					float elementDisplacement = Random.Range(0, (int)_screenSize.x) - _screenSize.x / 2;
					// Example with 5 bubbles: if slot 3 is busy and slot 4 idle, bubble 4
					// launches. If all 5 are busy the loop ends after 5 checks and nothing
					// launches this tick, and with an empty pool the loop body never runs.
					int random = Random.Range(0, Bubbles.Count);
					for (int i = 0; i < Bubbles.Count; i++)
					{
						if (!Bubbles[random].AnimationShow)
						{
							// With the default maximum size, y = -768 - 192 = -960, below the
							// bottom edge; Bubble mirrors it to 960 above the top.
							var positionY = -_screenSize.y / 2 - _bubbleMaxSize;
							var position = new Vector3(elementDisplacement, positionY, 0);
							Bubbles[random].gameObject.SetActive(true);
							Bubbles[random].Init(position);
							break;
						}
						random++;
						if (random >= Bubbles.Count)
							random = 0;
					}
				};
				TimerBubbles.Begin();
			}
			
		}

		private static void CreateBubble(Vector3 position)
		{
			GameObject bubbleGo = new GameObject();
			bubbleGo.name = "bubble";
			bubbleGo.transform.parent = _containerBubble.transform;
			bubbleGo.transform.localScale = Vector3.one;
			UISprite bubbleSprite = bubbleGo.AddComponent<UISprite>();
			bubbleSprite.atlas = _bubbleAtlas;
			// Integer Range excludes the upper bound, so the sprite suffix is 1, 2 or 3 and the
			// sound index is 0 or 1.
			int random = Random.Range(1, 4);
			int randomAudioSelect = Random.Range(0, 2);
			AddAudioSource(bubbleGo, randomAudioSelect);
			bubbleSprite.spriteName = BubbleSpriteName + random;
			SetSpriteSize(bubbleSprite);
			bubbleSprite.depth = 1;
			if (bubbleSprite.height > _bubbleMaxSize)
				_bubbleMaxSize = bubbleSprite.height;
			bubbleSprite.transform.localPosition = position;
			Bubbles.Add(bubbleGo.AddComponent<Bubble>());
		}

		private static void AddAudioSource(GameObject bubbleGo, int random)
		{
			AudioSource bubbleAudio = bubbleGo.AddComponent<AudioSource>();
			bubbleAudio.volume = 0.03f;
			bubbleAudio.playOnAwake = false;
			AudioClip clip = null;
			// An index past the loaded clips leaves the AudioSource with no clip.
			if (random < AudioClipsBubbles.Count)
			{
				clip = AudioClipsBubbles[random];
			}
			bubbleAudio.clip = clip;
		}

		private static void SetSpriteSize(UISprite sprite)
		{
			float coeff = GraphicCoefficient.GetCoefficient();
			UISpriteData spriteData = sprite.atlas.GetSprite(sprite.spriteName);
			// Example: a 384-pixel-high atlas sprite with coefficient 2 is drawn 192 high.
			sprite.width = (int) (spriteData.width / coeff);
			sprite.height = (int) (spriteData.height / coeff);
		}
	}
}
