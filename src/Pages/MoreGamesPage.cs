/*
 * Hosts the more-games panel. Start logs an analytics event, creates the panel as a child of this
 * page from the entry point's prefab, and initialises it. The navigation overrides enable the
 * panel when the page is shown and disable it when leaving. Escape goes back through the loading
 * page when the app allows back navigation by Escape.
 */
using Assets.FenvilorLib.Unity3D;
using Assets.FenvilorLib.Unity3D.Analytics;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.NGUI;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.NGUI.MoreGames;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace letters.Scripts.Pages
{
    public class MoreGamesPage : PageBase
    {
        private UIMoreGames _uiMoreGames;

        protected override void Start()
        {
            base.Start();
            FlurryAgent.Instance.logEvent("Start More Games page");
            // The panel exists only after Start has run, and both navigation overrides below rely
            // on it.
            _uiMoreGames = NGUITools.AddChild(gameObject, EntryPointBase.Current.MoreGamesPrefab).GetComponent<UIMoreGames>();
            _uiMoreGames.Init(true);
        }

        protected override void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape) && EntryPointBase.Current.BackNavigationByEscape)
            {
                EntryPointBase.NavigationController.GoBack(null, EntryPointBase.LoadPage.LoadingPage);
            }
        }

        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();
            _uiMoreGames.EnableForCustomLoading();
        }

        public override void OnNavigatedFrom()
        {
            base.OnNavigatedFrom();
            _uiMoreGames.DisableForCustomLoading();
        }
    }
}
