/*
 * Runs the start menu screen. On the first navigation, InitPage caches the application object,
 * hides link buttons according to its flags, loads the two music-button textures and subscribes
 * the button handlers. Later navigations skip that step and only start the menu music and sea
 * sound, offer the baby-mode promo and log an analytics event. Each button that opens a dialog
 * goes through CreateImagePopUpCustom, which parents a prefab under this page and adds it to
 * PopUps, and each dialog button closes it with NavigationController.GoBack. The handlers read
 * _application, so nothing here works before InitPage has run.
 */
using System;
using Assets.FenvilorLib.Unity3D.Analytics;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.MoreGames;
using Assets.FenvilorLib.Unity3D.NativePlugins;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.NGUI.Popup;
using Assets.FenvilorLib.Unity3D.Pages;
using Assets.FenvilorLib.Unity3D.Popup;
using Assets.FenvilorLib.Unity3D.Timer;
using letters.Scripts.Pages.StartMenu;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;
using Application = letters.Scripts.Application;

namespace letters.Scripts.Pages
{
    public class StartMenuPage : PageBase
    {
        public Transform PlayButton;

        public UIButtonSimpleBase NextStepButton;
        public UIButtonSimpleBase MusicButton;
        public UIButtonLockable RateUsButton;
        public BabyModeButtonView BabyModeButton;

        public UITexture MusicButtonTexture;
        public GameObject FullVersionButton;
        public GameObject MoreGames;

        public GameObject NextStepPopupPrefab;
        public GameObject BabyModePopupPrefab;
        public GameObject BabyModePopupPromoPrefab;

        private Texture2D _musicTextureDisable;
        private Texture2D _musicTextureEnable;

        /// <summary>
        /// Starts true so the first OnNavigatedTo calls InitPage, and is cleared before that call,
        /// so handlers are subscribed once rather than again on each return to the page.
        /// </summary>
        private bool _isFirstRun = true;
        private INativePlugin _nativePlugin;

        private Application _application;
        /// <summary>
        /// Holds the delayed baby-mode button refresh; ChangeBabyModeButton destroys the previous
        /// one before adding a new component, so at most one is attached at a time from there on.
        /// </summary>
        private DispatcherTimer _timer;

        /// <summary>
        /// Key passed to AppData.GetAnyVersionId when the next-step dialog's yes button opens the
        /// other app.
        /// </summary>
        private const string ShortName = "phonics";

        #region Paths

        private const string EnableMusicButtonPath = "Images/MainMenu/cut_music_1";
        private const string DisableMusicButtonPath = "Images/MainMenu/cut_music_2";
        #endregion
        
        public StartMenuPage()
        {
        }

        public override void OnNavigatedTo(object arg)
        {
            // Must come first, since every line below reads _application, which InitPage assigns.
            if (_isFirstRun)
            {
                _isFirstRun = false;
                InitPage();
            }

            base.OnNavigatedTo(arg);

            // Runs on every navigation, so the promo comes back on each visit until its yes button
            // clears ShowBabyModePromo.
            ShowBabyModePromoForOldUser();

            if (_application.AppOptions.MusicEnabled)
                _application.AppMediaPlayer.PlayBackgroundMusic(SoundName.BackgroundMusic_MenuSound, false);

            _application.AppMediaPlayer.PlaySeaSound();

            // InitPage may already have hidden this button when external links are off; a full
            // version hides it in any case.
            if (_application.IsFullVersion)
            {
                FullVersionButton.SetActive(false);
            }

            FlurryAgent.Instance.logEvent("Start Menu Main page.");
        }

        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();

            if (NewsHelper.Instance.NeedShowPopUp)
            {
                NewsHelper.Instance.ShowPopUp();
            }
            _application.AppMediaPlayer.MakeBackgroundMusicLoud();
        }

        /// <summary>
        /// Puts the play button back to unit scale after the page is left, so the next visit starts
        /// from its normal size.
        /// </summary>
        public override void OnNavigatedFromCompleted()
        {
            PlayButton.localScale = Vector3.one;

            base.OnNavigatedFromCompleted();
        }

        /// <summary>
        /// Button visibility follows two flags in order. With ShowExternalLinks false, rate-us,
        /// next-step, full-version and more-games are all hidden. With it true but Passed3Hours
        /// false, the same set minus full-version is hidden. With both true, nothing is hidden
        /// here.
        /// </summary>
        private void InitPage()
        {
            _application = (Application)EntryPointBase.Current;
            if (!_application.ShowExternalLinks)
            {
                RateUsButton.gameObject.SetActive(false);
                NextStepButton.gameObject.SetActive(false);
                FullVersionButton.SetActive(false);
                MoreGames.SetActive(false);
            }
            else if (!_application.Passed3Hours)
            {
                RateUsButton.gameObject.SetActive(false);
                NextStepButton.gameObject.SetActive(false);
                MoreGames.SetActive(false);
            }
            // Both textures are loaded once and kept, so OnMusicButtonClick can swap them without
            // loading again.
            _musicTextureDisable = EntryPointBase.ResourcesLoader.Load<Texture2D>(DisableMusicButtonPath);
            _musicTextureEnable = EntryPointBase.ResourcesLoader.Load<Texture2D>(EnableMusicButtonPath);

            MusicButtonTexture.mainTexture = _application.AppOptions.MusicEnabled ? _musicTextureEnable : _musicTextureDisable;

            // Kept in a field because the rate-us lambda below calls it on every click.
            _nativePlugin = new NativePluginFactory().GetNativePlugin();

            RateUsButton.Click += (sender, args) => _nativePlugin.RateThisApp();
            NextStepButton.Click += OnNextStepButtonClick;

            MusicButton.Click += OnMusicButtonClick;

            // Shows the stored mode before any click; later changes reach the view through
            // ChangeBabyModeButton.
            BabyModeButton.SetButtonView(_application.AppOptions.IsBabyMode);

            BabyModeButton.Button.Click += OnBabyModeButtonClick;
        }

        private void OnBabyModeButtonClick(object sender, EventArgs e)
        {
            // Opened without animation; both button handlers set the static AnimateOpenClose back
            // to true before GoBack, so the closing is animated.
            var popUp = CreateImagePopUpCustom(BabyModePopupPrefab, false);

            var yesButton = popUp.YesButton.GetComponent<UIButtonLockable>();

            var sprite = popUp.YesButton.GetComponent<UISprite>();
            // The yes sprite names the action a tap will take: with baby mode on it reads off, and
            // with it off it reads on.
            sprite.spriteName = "info_button_" + (_application.AppOptions.IsBabyMode ? "off" : "on");

            var cancelButton = popUp.CancelButton.GetComponent<UIButtonSimpleBase>();

            yesButton.Click += (o, eventArgs) =>
            {
                PopUpBase.AnimateOpenClose = true;
                // The option is toggled first so the analytics event and the delayed button
                // refresh both see the new value.
                _application.AppOptions.IsBabyMode = !_application.AppOptions.IsBabyMode;
                FlurryAgent.Instance.logEvent("baby_mode_turned_" + (_application.AppOptions.IsBabyMode ? "on" : "off"));

                EntryPointBase.NavigationController.GoBack();
                ChangeBabyModeButton();
            };

            cancelButton.Click += (o, eventArgs) =>
            {
                PopUpBase.AnimateOpenClose = true;
                EntryPointBase.NavigationController.GoBack();
            };
        }

        private void ChangeBabyModeButton()
        {
            // A second toggle before the first refresh fired would otherwise leave two timers on
            // this GameObject.
            if (_timer != null)
                Destroy(_timer);

            _timer = gameObject.AddComponent<DispatcherTimer>();

            // The button view changes after this half-second interval rather than at once, while
            // the dialog closes.
            _timer.Interval = TimeSpan.FromSeconds(0.5);

            _timer.Tick += (sender, args) =>
            {
                BabyModeButton.SetButtonView(_application.AppOptions.IsBabyMode);
                BabyModeButton.Animation.Play();
            };

            _timer.Begin();
        }

        private void ShowBabyModePromoForOldUser()
        {
            // The promo is built only while the application flag is set, and only the promo's yes
            // button clears it.
            if (!_application.ShowBabyModePromo)
            {
                return;
            }

            var popUp = CreateImagePopUpCustom(BabyModePopupPromoPrefab, false);

            var yesButton = popUp.YesButton.GetComponent<UIButtonSimpleBase>();

            yesButton.Click += (o, eventArgs) =>
            {
                _application.ShowBabyModePromo = false;
                PopUpBase.AnimateOpenClose = true;
                EntryPointBase.NavigationController.GoBack();
            };
        }

        /// <summary>
        /// Flips MusicEnabled and keeps the player and texture in step: turning off stops the
        /// background music and shows the disabled texture, and turning on restarts the menu track
        /// and shows the enabled one.
        /// </summary>
        private void OnMusicButtonClick(object sender, EventArgs eventArgs)
        {
            if (_application.AppOptions.MusicEnabled)
            {
                _application.AppOptions.MusicEnabled = false;
                _application.AppMediaPlayer.StopBackgroundMusic();
                MusicButtonTexture.mainTexture = _musicTextureDisable;
            }
            else
            {
                _application.AppOptions.MusicEnabled = true;
                _application.AppMediaPlayer.PlayBackgroundMusic(SoundName.BackgroundMusic_MenuSound, false);
                MusicButtonTexture.mainTexture = _musicTextureEnable;
            }
        }

        private SimpleImagePopUp CreateImagePopUpCustom(GameObject popupPrefab, bool animateOpenClose)
        {
            // AnimateOpenClose is static and shared by all popups, so its value is set here before
            // the prefab is instantiated.
            PopUpBase.AnimateOpenClose = animateOpenClose;

            var go = NGUITools.AddChild(gameObject, popupPrefab);
            // Resets the child's scale and position so the popup sits at the page origin at unit
            // size, whatever the prefab's own transform.
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            var component = go.GetComponent<SimpleImagePopUp>();
            // Added to PopUps, which comes from PageBase, alongside any other dialog this page
            // opened.
            PopUps.Add(component);

            return component;
        }

        private void OnNextStepButtonClick(object sender, EventArgs args)
        {
            var popUp = CreateImagePopUpCustom(NextStepPopupPrefab, true);

            var popupImage = popUp.PopUpWidget.GetComponent<UITexture>();

            Texture backgroundTexture = null;

            // The background is loaded only when the widget has none, and that same texture is
            // passed to Unload when the popup closes; otherwise backgroundTexture stays null.
            if (popupImage != null && popupImage.mainTexture == null)
            {
                backgroundTexture = EntryPointBase.ResourcesLoader.Load<Texture>("Images/NextStep/next_step");
                popupImage.mainTexture = backgroundTexture;
            }

            var yesButton = popUp.YesButton.GetComponent<UIButtonLockable>();
            yesButton.UnlockHoldMilliseconds = 2000;
            yesButton.UseChildLock = true;

            yesButton.Click += (o, eventArgs) =>
            {
                // Opens the app found for ShortName through a fresh plugin instance rather than
                // _nativePlugin, then closes the dialog.
                var nativePlugin = new NativePluginFactory().GetNativePlugin();
                nativePlugin.ShowOtherApp(AppData.GetAnyVersionId(ShortName));

                EntryPointBase.NavigationController.GoBack();
            };

            popUp.ClosedEvent += () => { EntryPointBase.ResourcesLoader.Unload(backgroundTexture); };

            var cancelButton = popUp.CancelButton.GetComponent<UIButtonSimpleBase>();

            cancelButton.Click += (o, eventArgs) => { EntryPointBase.NavigationController.GoBack(); };
        }
    }
}
