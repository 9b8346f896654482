// Replacement of the maker's framework: the entry point. Its statics hold what the whole app
// shares (the app object, resources loader, navigation, options, media player, billing helper and
// loading screen); its fields are the app's scene settings.
using Assets.FenvilorLib.Unity3D.Media;
using Assets.FenvilorLib.Unity3D.NGUI.FullVersionHelper;
using Assets.FenvilorLib.Unity3D.Pages;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Application
{
    public abstract class EntryPointBase : MonoBehaviour
    {
        // The transition of a page change: Scroll slides the pages sideways, LoadingPage swaps
        // them behind the loading screen.
        public enum LoadPage
        {
            Scroll,
            LoadingPage
        }

        // Where assets come from: Resources, content bundles in StreamingAssets, or the list of
        // assets on the loading screen (Bytes).
        public enum ResourcesLoadType
        {
            Resources,
            StreamingAssets,
            Bytes
        }

        public static EntryPointBase Current { get; set; }
        public static ResourcesLoaderBase ResourcesLoader { get; set; }
        public static NavigationControllerBase NavigationController { get; set; }
        public static OptionsBase Options { get; set; }
        public static MediaPlayerBase MediaPlayer { get; set; }
        public static FullVersionHelperBase FullVersionHelper { get; set; }
        public static GameObject Loading { get; set; }

        // The prefab holding UIMoreGames.
        public GameObject MoreGamesPrefab;
        public bool BackNavigationByEscape = true;
        // False hides every way out of the app (rating, store pages, other apps).
        public bool ShowExternalLinks = true;
        public ResourcesLoadType LoadType;

        // The transition of a navigation that names none.
        public LoadPage LoadTypeBase { get; set; } = LoadPage.LoadingPage;

        public bool IsFullVersion
        {
            get { return FullVersionHelper != null && FullVersionHelper.IsFullVersion; }
        }
    }
}
