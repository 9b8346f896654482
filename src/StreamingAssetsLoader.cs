/*
 * Loads and unloads asset bundles page by page, following a list of rules that each pair a page
 * with the bundle names it needs. Init loads the start page's bundles, then hooks OnPageLoad and
 * OnPageUnload into the SpineNavigationController's callbacks. Before a page swap only bundles the
 * next page needs and the current lacks are loaded; after it, bundles of the current page that the
 * next does not use are unloaded and unused assets are released.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.Pages.ResourcesLoader;
using UnityEngine;

namespace letters.Scripts
{
    /// <summary>
    /// One page and its bundles, editable in the Inspector; lookups take the first rule whose page
    /// matches.
    /// </summary>
    [Serializable]
    public class LoadingRules
    {
        public PageBase Page;
        public List<string> Bundles;
    }

    public class StreamingAssetsLoader : MonoBehaviour
    {
        public List<LoadingRules> Rules;

        private ResourcesLoaderStreamingAssets _loader;
        private SpineNavigationController _navController;

        /// <summary>
        /// Set once the controller callbacks are assigned; stays false while no controller exists,
        /// so a later call tries again.
        /// </summary>
        private bool _navActionsSet;

        public void Init()
        {
           
            // The cast requires the entry point's resources loader to be a
            // ResourcesLoaderStreamingAssets.
            _loader = (ResourcesLoaderStreamingAssets) EntryPointBase.ResourcesLoader;

            var startPage = ((Assets.FenvilorLib.Unity3D.NGUI.Application.ApplicationBase) EntryPointBase.Current).StartPage;

            // A start page with no rule loads no bundles.
            var firstPageLoadingRules = Rules.FirstOrDefault(r => r.Page == startPage);

            _loader.LoadBundles(firstPageLoadingRules?.Bundles ?? new List<string>(), false);
            
            InitNavigationControllerActions();
        }

        public void InitNavigationControllerActions()
        {
            if (_navActionsSet)
                return;

            // The cast requires a SpineNavigationController; the handlers are assigned with =,
            // replacing any already on the controller.
            _navController = (SpineNavigationController) EntryPointBase.NavigationController;
            if (_navController != null)
            {
                _navController.OnLoadPage = OnPageLoad;
                _navController.OnUnloadPage = OnPageUnload;
                _navActionsSet = true;
            }
        }

        private void OnPageUnload(PageBase current, PageBase next)
        {
            InitNavigationControllerActions();

            // A page with no rule has no bundles.
            var currentBundles = Rules.Find(x => x.Page == current)?.Bundles ?? new List<string>();
            var nextBundles = Rules.Find(x => x.Page == next)?.Bundles ?? new List<string>();
            // Bundles of the current page not used by the next. Current {A,B}, next {B,C} unloads
            // only A.
            var unusedBundles = currentBundles.Except(nextBundles);

            foreach (var bundle in unusedBundles)
            {
                _loader.UnloadBundle(bundle, false);
            }

            // Runs after every page unload, even when no bundle was unloaded.
            Resources.UnloadUnusedAssets();
        }

        private void OnPageLoad(PageBase current, PageBase next)
        {
            InitNavigationControllerActions();

            // A page with no rule has no bundles, and a null next page loads nothing new.
            var currentBundles = Rules.Find(x => x.Page == current)?.Bundles ?? new List<string>();
            var nextBundles = next != null ? Rules.Find(x => x.Page == next)?.Bundles ?? new List<string>() : new List<string>();

            // Bundles the next page needs that the current lacks; current {A,B}, next {B,C} loads
            // only C, and B stays loaded across the swap.
            var newBundlesList = nextBundles.Except(currentBundles).ToList();

            _loader.LoadBundles(newBundlesList, false);
        }
    }
}
