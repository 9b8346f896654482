// Replacement of the maker's framework: the app component. Awake records the launch and sets a
// resources loader for the load type when none is set; Start makes the default loading screen,
// builds the navigation controller and shows the start page; Escape goes back.
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.Pages;
using Assets.FenvilorLib.Unity3D.Pages.ResourcesLoader;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.NGUI.Application
{
    public abstract class ApplicationBase : EntryPointBase
    {
        public PageBase StartPage;

        // Runs after the subclass has set Current, Options and any loader of its own.
        protected virtual void Awake()
        {
            if (Options != null)
            {
                Options.RecordLaunch();
            }
            if (ResourcesLoader == null)
            {
                ResourcesLoader = LoadType == ResourcesLoadType.StreamingAssets
                    ? new ResourcesLoaderStreamingAssets()
                    : new ResourcesLoaderBase();
            }
        }

        protected virtual void Start()
        {
            Loading = new GameObject("Loading");
            Loading.SetActive(false);
            InitNavigationController().ShowStartPage();
        }

        // Builds the controller over StartPage and stores it in NavigationController.
        public abstract NavigationControllerBase InitNavigationController();

        protected virtual void Update()
        {
            if (UnityEngine.Input.GetKeyDown(KeyCode.Escape) && BackNavigationByEscape && NavigationController != null)
            {
                NavigationController.GoBack();
            }
        }
    }
}
