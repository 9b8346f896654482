/*
 * Boots the app on top of ApplicationBase. Awake registers this instance and shared services
 * (resource loader, options, full-version helper, media player) on the EntryPointBase statics.
 * Start swaps the default loading object for a Spine loading screen, and InitNavigationController
 * builds the Spine navigation controller from StartPage. The streaming-assets loader component
 * taken in Awake is used again in InitNavigationController under the same LoadType check. Options
 * must exist before the promo flag and the three-hour check read LaunchCount and FirstLaunch.
 */
namespace letters.Scripts
{
	using System;
	using Assets.FenvilorLib.Unity3D.Application;
	using Assets.FenvilorLib.Unity3D.Localize;
	using Assets.FenvilorLib.Unity3D.NGUI.Application;
	using Assets.FenvilorLib.Unity3D.NGUI.FullVersionHelper;
	using Assets.FenvilorLib.Unity3D.Pages;
	using Assets.FenvilorLib.Unity3D.Pages.NGUI.ResourcesLoader;
	using Assets.FenvilorLib.Unity3D.Pages.ResourcesLoader;
	using Assets.FenvilorLib.Unity3D.Popup;
	using UnityEngine;
	using Screen = UnityEngine.Screen;
	using Material = UnityEngine.Material;
	using Assets.FenvilorLib.Unity3D;
	using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
	using Assets.FenvilorLib.Unity3D.NativePlugins;
	using Assets.FenvilorLib.Unity3D.FirstLaunch;

	public class Application : ApplicationBase
	{
		public static SpineNavigationController AppNavigationController;

		public OptionsProvider AppOptions;

		public MediaPlayer AppMediaPlayer;

		public string PrefixLanguage = string.Empty;

		public Material WhiteShader;
		public bool ShowBabyModePromo;

		public SpineLoadingScreen SpineLoadingScreenPrefab;

		private GameObject _customLoading;
		public bool Passed3Hours;

		private StreamingAssetsLoader _loader;


		protected override void Awake()
		{
			EntryPointBase.Current = this;
			if (LoadType == EntryPointBase.ResourcesLoadType.StreamingAssets)
			{
				EntryPointBase.ResourcesLoader = new ResourcesLoaderStreamingAssets();
				// Only fetched for StreamingAssets; InitNavigationController uses it under the
				// same condition, so other load types leave it null.
				_loader = GetComponent<StreamingAssetsLoader>();
				_loader.Init();
			}

			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			GetLocalize();
			AppOptions = new OptionsProvider();
			EntryPointBase.Options = AppOptions;
			NotificationBase.Options = AppOptions;
			EntryPointBase.FullVersionHelper = new FullVersionHelperBase();
			// True only when the stored launch count is still zero.
			ShowBabyModePromo = AppOptions.LaunchCount == 0;
			InitLoading();
			// Example: with a first launch at 09:00, this is false at 11:59 and true from just
			// after 12:00.
			Passed3Hours = DateTime.Now - AppOptions.FirstLaunch > TimeSpan.FromHours(3);
			base.Awake();
			// Created after base.Awake, so EntryPointBase.MediaPlayer is not yet set while the
			// base Awake runs.
			EntryPointBase.MediaPlayer = AppMediaPlayer = new MediaPlayer(gameObject, "Sounds/");
		}


		private void InitLoading()
		{
			_customLoading = gameObject.AddChild(SpineLoadingScreenPrefab.gameObject, true);
		}

		protected override void Start()
		{
			base.Start();

			// The loading object set up by the base is destroyed and replaced by the Spine screen
			// made in InitLoading.
			DestroyObject(EntryPointBase.Loading);
			EntryPointBase.Loading = _customLoading;

			if (LoadType == EntryPointBase.ResourcesLoadType.Bytes)
			{
				ResourcesLoaderSettingsNGUI resourcesLoader = EntryPointBase.Loading.GetComponent<ResourcesLoaderSettingsNGUI>();
				if (resourcesLoader != null)
				{
					resourcesLoader.InitComponentsWithoutReflection();
					resourcesLoader.LoadAssets();
				}
			}
		}

		public override NavigationControllerBase InitNavigationController()
		{
			AppNavigationController = new SpineNavigationController(StartPage.GetComponent<Assets.FenvilorLib.Unity3D.NGUI.Pages.PageBase>());
			EntryPointBase.NavigationController = AppNavigationController;

			if (LoadType == EntryPointBase.ResourcesLoadType.StreamingAssets)
			{
				_loader.InitNavigationControllerActions();
			}

			return EntryPointBase.NavigationController;
		}

		private void GetLocalize()
		{
			INativePlugin nativePlugin = new NativePluginFactory().GetNativePlugin();
			// Only the exact pair en and US gives _USA; any other language or country leaves the
			// prefix empty.
			PrefixLanguage = nativePlugin.Language() == "en" && nativePlugin.Country() == "US" ?
				"_USA" : string.Empty;
		}
	}
}
