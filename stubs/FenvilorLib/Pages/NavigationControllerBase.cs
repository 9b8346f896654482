// Replacement of the maker's framework: page navigation over the shared page history (the last
// page is the current one). NavitageTo and GoBack choose the pages and hand them to
// MakeNavigation, which runs the transition; GoBack first closes the current page's top popup.
// A navigation asked for while one runs is ignored.
using System;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Pages
{
    public abstract class NavigationControllerBase
    {
        // The sign is the side the next page comes in from: forward from the right, back from
        // the left. A Dismiss navigation removes the page it leaves from the history.
        public enum NaivgationDirection
        {
            Dismiss = -1,
            Forward = 1
        }

        private static readonly List<PageBase> _pages = new List<PageBase>();

        protected NavigationControllerBase(PageBase startPage)
        {
            _pages.Clear();
            _pages.Add(startPage);
        }

        public static List<PageBase> Pages
        {
            get { return _pages; }
        }

        // True while a transition runs.
        public bool IsNavigationRan { get; protected set; }

        // A page already in the history becomes current again: the pages after it are dropped.
        public void NavitageTo(PageBase page, object args = null, EntryPointBase.LoadPage? loadType = null)
        {
            var current = _pages[_pages.Count - 1];
            if (IsNavigationRan || page == current)
            {
                return;
            }
            var index = _pages.IndexOf(page);
            if (index >= 0)
            {
                _pages.RemoveRange(index + 1, _pages.Count - index - 1);
            }
            else
            {
                _pages.Add(page);
            }
            MakeNavigation(current.gameObject, page.gameObject, NaivgationDirection.Forward, args,
                loadType ?? EntryPointBase.Current.LoadTypeBase);
        }

        public void GoBack(object args = null, EntryPointBase.LoadPage? loadType = null)
        {
            var current = _pages[_pages.Count - 1];
            var popUps = current.PopUps;
            if (popUps.Count > 0)
            {
                var popUp = popUps[popUps.Count - 1];
                popUps.RemoveAt(popUps.Count - 1);
                popUp.Close();
                return;
            }
            if (IsNavigationRan || _pages.Count < 2)
            {
                return;
            }
            MakeNavigation(current.gameObject, _pages[_pages.Count - 2].gameObject, NaivgationDirection.Dismiss, args,
                loadType ?? EntryPointBase.Current.LoadTypeBase);
        }

        // Runs the transition: it shows the next page, hides the current one, calls their
        // navigation methods and, on Dismiss, removes the current page from Pages. This one
        // swaps them at once, whatever the load type.
        protected virtual void MakeNavigation(GameObject currentPageGameObject, GameObject nextPageGameObject,
            NaivgationDirection direction, object newPageArgs, EntryPointBase.LoadPage loadType)
        {
            var current = currentPageGameObject.GetComponent<PageBase>();
            IsNavigationRan = true;
            current.OnNavigatedFrom();
            currentPageGameObject.SetActive(false);
            current.OnNavigatedFromCompleted();
            if (direction == NaivgationDirection.Dismiss)
            {
                _pages.Remove(current);
            }
            Show(nextPageGameObject.GetComponent<PageBase>(), newPageArgs);
        }

        internal void ShowStartPage()
        {
            IsNavigationRan = true;
            Show(_pages[0], null);
        }

        // The navigation ends when the page reports its content loaded.
        private void Show(PageBase page, object args)
        {
            EventHandler loaded = null;
            loaded = (sender, e) =>
            {
                page.OnPageLoaded -= loaded;
                IsNavigationRan = false;
                page.OnNavigatedToCompleted();
            };
            page.OnPageLoaded += loaded;
            page.gameObject.SetActive(true);
            page.OnNavigatedTo(args);
        }
    }
}
