// The scene of the game, built by code: what the engine would load from the game's scene file.
// The plainest objects that the code needs: the Application object with its loading screen, one
// object per page with a child for each field its code reads, and each activity's tasks managers.
using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Modulario;
using Assets.FenvilorLib.Unity3D.NGUI.MoreGames;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.NGUI.Popup;
using Assets.FenvilorLib.Unity3D.Pages;
using letters.Scripts;
using letters.Scripts.Pages;
using letters.Scripts.Pages.StartMenu;
using letters.Scripts.TasksManagers;
using letters.Spine.Unity;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.StandIn;
using Application = letters.Scripts.Application;

namespace example
{
    public static partial class Scene
    {
        // The pages by name, and the tasks managers that the host can open an activity with.
        public static readonly Dictionary<string, PageBase> Pages = new Dictionary<string, PageBase>();
        /// <summary>
        /// Only Manager calls that pass a name add to this table, and a repeated name replaces the
        /// earlier entry.
        /// </summary>
        public static readonly Dictionary<string, TasksManagerBase> Managers = new Dictionary<string, TasksManagerBase>();
        // Each activity's own tasks manager, which the scene gives it.
        public static readonly Dictionary<string, TasksManagerBase> Standalone = new Dictionary<string, TasksManagerBase>();

        // The module's starter, which the host app asks for an exercise's bundles.
        public static ModuleStarter Starter;

        /// <summary>
        /// Set by Build before any page is made, because Page adds each page's loading rule to it.
        /// </summary>
        private static StreamingAssetsLoader _loader;

        // Builds the scene on a reset engine and starts the application (Awake; Start runs with the
        // first frame).
        public static Application Build()
        {
            // Emptying the tables first keeps objects from an earlier build out of a new one.
            Pages.Clear();
            Managers.Clear();
            Standalone.Clear();
            Starter = ScriptableObject.CreateInstance<ModuleStarter>();
            new GameObject("Main Camera").AddComponent<Camera>();

            var appObject = new GameObject("Application");
            // The object stays inactive while its fields are set, so the components' Awake waits
            // until the object is activated at the end of Build, with every field in place.
            appObject.SetActive(false);
            var app = appObject.AddComponent<Application>();
            _loader = appObject.AddComponent<StreamingAssetsLoader>();
            // The list must exist before the first Page call adds a rule to it.
            _loader.Rules = new List<LoadingRules>();
            app.LoadType = EntryPointBase.ResourcesLoadType.StreamingAssets;
            app.SpineLoadingScreenPrefab = BuildLoadingScreen();
            app.MoreGamesPrefab = Engine.Prefab("MoreGames");
            app.MoreGamesPrefab.AddComponent<UIMoreGames>();

            // Built first, since every activity page below is handed it as its RewardsPage.
            var rewards = Page<RewardsPage>("RewardsPage", "rewards");
            BuildRewardsPage(rewards);
            // BuildStartMenuPage returns its page so that it can become the application's start
            // page.
            app.StartPage = BuildStartMenuPage(Page<StartMenuPage>("StartMenuPage", "menu"));
            BuildGetFullVersionPage(Page<GetFullVersionPage>("GetFullVersionPage", "menu"));
            // This page gets only what Page gives it; nothing else sets its fields.
            Page<MoreGamesPage>("MoreGamesPage", "more_games");
            BuildNamingPage(Activity<NamingPage>("NamingPage", "naming", rewards));
            BuildFormingPage(Activity<FormingPage>("FormingPage", "forming", rewards));
            BuildRecognizingPage(Activity<RecognizingPage>("RecognizingPage", "recognizing", rewards));
            BuildLowerCasePage(Activity<LowerCasePage>("LowerCasePage", "lower_case", rewards));
            BuildIdentifyingPage(Activity<IdentifyingPage>("IdentifyingPage", "identifying", rewards));
            BuildShipWreckPage(Activity<ShipWreckPage>("ShipWreckPage", "ship_wreck", rewards));
            BuildDolphinPage(Activity<DolphinPage>("DolphinPage", "dolphin", rewards));

            // Runs after every builder, because each builder sets its page's
            // LettersGameTasksManager. The key is the page object's name, which Page made equal to
            // the page's key in Pages.
            foreach (var page in Pages.Values.OfType<LettersGamePageBase>())
            {
                Standalone[page.name] = page.LettersGameTasksManager;
            }
            // Activating the application last lets its Awake see the whole scene. The pages stay
            // inactive, because each one sits on its own inactive object and not under this one.
            appObject.SetActive(true);
            return app;
        }

        /// <summary>
        /// These are partial methods, so a call to one with no body anywhere in Scene is dropped
        /// together with its argument: the Activity call inside it would not run, and that page
        /// would be neither created nor registered.
        /// </summary>
        static partial void BuildRewardsPage(RewardsPage page);
        static partial void BuildNamingPage(NamingPage page);
        static partial void BuildFormingPage(FormingPage page);
        static partial void BuildRecognizingPage(RecognizingPage page);
        static partial void BuildLowerCasePage(LowerCasePage page);
        static partial void BuildIdentifyingPage(IdentifyingPage page);
        static partial void BuildShipWreckPage(ShipWreckPage page);
        static partial void BuildDolphinPage(DolphinPage page);

        // A page: an inactive object with the page component and a panel, and its loading rule
        // (placeholder bundle names: the shared one and the page's own).
        private static T Page<T>(string name, string bundle) where T : PageBase
        {
            var go = new GameObject(name);
            // Created inactive so that the page's components wake only once something activates
            // the object, after the builders have filled its fields.
            go.SetActive(false);
            go.AddComponent<UIPanel>();
            var page = go.AddComponent<T>();
            // Each page loads the shared bundle and then its own; two pages can name the same
            // bundle, as the start menu and the full-version page both use menu.
            _loader.Rules.Add(new LoadingRules { Page = page, Bundles = new List<string> { "common", bundle } });
            // A second page with the same name would replace the first here, while both loading
            // rules stay in the list.
            Pages[name] = page;
            return page;
        }

        // An activity page with its rewards page and home button; its tasks manager is set by its
        // builder.
        private static T Activity<T>(string name, string bundle, PageBase rewards) where T : LettersGamePageBase
        {
            // Going through Page gives the activity its panel, loading rule and entry in Pages as
            // well.
            var page = Page<T>(name, bundle);
            page.RewardsPage = rewards;
            page.HomeButton = Child(page.gameObject, "HomeButton", -900, 650);
            var texture = page.HomeButton.AddComponent<ChangeTextureButtons>();
            texture.TextureObj = Widget<UITexture>(page.HomeButton, "HomeButtonTexture", 0, 0, 150, 150, 20);
            texture.PathNormal = "Images/Buttons/home_1";
            texture.PathPressed = "Images/Buttons/home_2";
            return page;
        }

        // A tasks manager asset; a named one is listed for the host.
        public static T Manager<T>(string name = null) where T : TasksManagerBase
        {
            var manager = ScriptableObject.CreateInstance<T>();
            // An unnamed manager takes its type's name, for example ShipWreckTasksManager, and
            // stays out of Managers.
            manager.name = name ?? typeof(T).Name;
            if (name != null)
            {
                Managers[name] = manager;
            }
            return manager;
        }

        public static GameObject Child(GameObject parent, string name, float x = 0, float y = 0)
        {
            var go = new GameObject(name);
            // Passing false keeps local values instead of world ones, so the x and y given are
            // offsets from the parent.
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = new Vector3(x, y);
            return go;
        }

        public static T Child<T>(GameObject parent, string name, float x = 0, float y = 0) where T : Component
        {
            return Child(parent, name, x, y).AddComponent<T>();
        }

        // A widget with a size and a depth.
        public static T Widget<T>(GameObject parent, string name, float x, float y, int width, int height, int depth = 1)
            where T : UIWidget
        {
            // Fields not set here keep the widget's defaults. Depth defaults to 1, so a widget
            // given no depth draws under the home button's texture at 20.
            var widget = Child<T>(parent, name, x, y);
            widget.width = width;
            widget.height = height;
            widget.depth = depth;
            return widget;
        }

        private static SpineLoadingScreen BuildLoadingScreen()
        {
            var prefab = Engine.Prefab("SpineLoadingScreen");
            var screen = prefab.AddComponent<SpineLoadingScreen>();
            screen.CatSkeleton = Child<SkeletonAnimation>(prefab, "LoadingCat");
            screen.FirstLoadingVersion = new List<SkeletonAnimation> { Child<SkeletonAnimation>(prefab, "LoadingFishes") };
            screen.SecondLoadingVersion = new List<SkeletonAnimation> { Child<SkeletonAnimation>(prefab, "LoadingTurtle") };
            screen.AlwaysShowed = new List<SkeletonAnimation> { Child<SkeletonAnimation>(prefab, "LoadingBubbles") };
            // The two loading versions start inactive, unlike the cat and the bubbles.
            foreach (var skeleton in screen.FirstLoadingVersion.Concat(screen.SecondLoadingVersion))
            {
                skeleton.gameObject.SetActive(false);
            }
            return screen;
        }

        private static StartMenuPage BuildStartMenuPage(StartMenuPage page)
        {
            var go = page.gameObject;
            page.PlayButton = Widget<UISprite>(go, "PlayButton", 0, -200, 400, 400).transform;
            page.NextStepButton = Child<UIButtonSimpleBase>(go, "NextStepButton", 850, 650);
            page.MusicButton = Child<UIButtonSimpleBase>(go, "MusicButton", -850, 650);
            // The music texture is a child of the button, so it sits at the button's position.
            page.MusicButtonTexture = Widget<UITexture>(page.MusicButton.gameObject, "MusicButtonTexture", 0, 0, 150, 150);
            page.RateUsButton = Child<UIButtonLockable>(go, "RateUsButton", 650, 650);
            page.FullVersionButton = Child(go, "FullVersionButton", 850, -650);
            page.FullVersionButton.AddComponent<UISprite>().spriteName = "full_version";
            // The page that opens is looked up when the button is clicked and not now, which is
            // why it can be created only after the start menu.
            OpensPage(page.FullVersionButton, "GetFullVersionPage");
            page.MoreGames = Child(go, "MoreGamesButton", -850, -650);
            page.MoreGames.AddComponent<UISprite>().spriteName = "more_games";
            OpensPage(page.MoreGames, "MoreGamesPage");
            var baby = Child<BabyModeButtonView>(go, "BabyModeButton", -650, 650);
            baby.Button = baby.gameObject.AddComponent<UIButtonSimpleBase>();
            baby.Animation = baby.gameObject.AddComponent<Animation>();
            baby.Texture = Widget<UITexture>(baby.gameObject, "BabyModeTexture", 0, 0, 150, 150);
            page.BabyModeButton = baby;
            // Each popup is a separate prefab, built the same way and differing only in its name.
            page.NextStepPopupPrefab = Popup("NextStepPopup");
            page.BabyModePopupPrefab = Popup("BabyModePopup");
            page.BabyModePopupPromoPrefab = Popup("BabyModePromoPopup");
            return page;
        }

        // A button that opens a page of the scene.
        private static void OpensPage(GameObject button, string page)
        {
            // Pages[page] throws if no page with that name was registered by the time of the
            // click.
            button.AddComponent<UIButtonSimpleBase>().Click +=
                (sender, args) => EntryPointBase.NavigationController.NavitageTo(Pages[page]);
        }

        // A popup prefab with an image, a lockable yes button and a cancel button.
        private static GameObject Popup(string name)
        {
            var prefab = Engine.Prefab(name);
            var popup = prefab.AddComponent<CustomImagePopup>();
            // The buttons get depth 51, so they draw above the image at 50.
            popup.PopUpWidget = Widget<UITexture>(prefab, name + "Image", 0, 0, 1200, 800, 50).gameObject;
            popup.YesButton = Widget<UISprite>(prefab, name + "Yes", 250, -300, 200, 200, 51).gameObject;
            popup.YesButton.AddComponent<UIButtonLockable>();
            popup.CancelButton = Widget<UISprite>(prefab, name + "Cancel", -250, -300, 200, 200, 51).gameObject;
            popup.CancelButton.AddComponent<UIButtonSimpleBase>();
            return prefab;
        }

        private static void BuildGetFullVersionPage(GetFullVersionPage page)
        {
            // Only the buttons are set; the page's other fields keep their defaults.
            page.GetFullVersionButton = Widget<UISprite>(page.gameObject, "GetFullVersionButton", 0, -300, 500, 200)
                .gameObject.AddComponent<UIButtonLockable>();
            page.GoBackButton = Widget<UISprite>(page.gameObject, "GoBackButton", -850, 650, 150, 150)
                .gameObject.AddComponent<UIButtonSimpleBase>();
        }
    }
}
