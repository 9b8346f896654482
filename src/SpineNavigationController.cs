/*
 * Switches the visible page between two page game objects in one of two ways picked by the load
 * type: a horizontal slide animated over a fixed duration, or an instant swap done while a loading
 * screen covers the view. Both ways set IsNavigationRan for the whole switch and call the pages'
 * lifecycle hooks: OnNavigatedFrom and OnNavigatedTo first, then the completed hooks. Both fire
 * OnLoadPage before the swap and OnUnloadPage after it, and on a dismiss they drop the page left
 * from the shared Pages list. The loading path completes in two steps: the screen's show callback
 * swaps the pages and subscribes OnPageLoaded, which in turn sets the hide callback that finishes
 * the navigation.
 */
using System;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using UnityEngine;

namespace letters.Scripts
{
    public class SpineNavigationController : NavigationController
    {
        #region Animation

        /// <summary>
        /// Length of one slide in Scrolling; the animation runs from 0 to the screen width over
        /// this time.
        /// </summary>
        private static readonly TimeSpan NavigationAnimationDuration = TimeSpan.FromMilliseconds(300);

        #endregion

        #region Fields, Properties

        /// <summary>
        /// Set at the start of each navigation and read again inside its callbacks, so they hold
        /// the pages of the latest navigation started.
        /// </summary>
        private PageBase _nextPage;
        private PageBase _currentPage;

        /// <summary>
        /// Loading screen component found in LoadingSpine; OnPageLoaded later sets its hide
        /// callback.
        /// </summary>
        private SpineLoadingScreen _spineLoading;

        /// <summary>
        /// Called with (current page, next page). OnLoadPage fires before the next page is shown
        /// and OnUnloadPage after the current one is hidden; StreamingAssetsLoader assigns both to
        /// load and unload asset bundles.
        /// </summary>
        public Action<PageBase, PageBase> OnLoadPage;
        public Action<PageBase, PageBase> OnUnloadPage;

        #endregion

        #region Public

        public SpineNavigationController(PageBase startPage) : base(startPage)
        {
        }

        #endregion

       

        /// <summary>
        /// Dispatches on the load type: Scroll slides, LoadingPage swaps behind the loading screen,
        /// and any other value leaves both pages as they are.
        /// </summary>
        protected override void MakeNavigation(GameObject currentPageGameObject, GameObject nextPageGameObject,
            NaivgationDirection direction, object newPageArgs, EntryPointBase.LoadPage loadType)
        {
            if (loadType == EntryPointBase.LoadPage.Scroll)
            {
                Scrolling(currentPageGameObject, nextPageGameObject, direction, newPageArgs);
            }

            if (loadType == EntryPointBase.LoadPage.LoadingPage)
            {
                LoadingSpine(currentPageGameObject, nextPageGameObject, direction, newPageArgs);
            }
        }


        private void Scrolling(GameObject currentPageGameObject, GameObject nextPageGameObject,
            NaivgationDirection direction,
            object newPageArgs)
        {
            // Stays true until the slide's Completed handler clears it.
            IsNavigationRan = true;

            _nextPage = nextPageGameObject.GetComponent<PageBase>();
            _currentPage = currentPageGameObject.GetComponent<PageBase>();

            // Runs before the next page becomes active, so anything it loads is in place when the
            // page is shown.
            OnLoadPage?.Invoke(_currentPage, _nextPage);

            // Starts the next page one screen width to the side given by the sign of the
            // direction's integer value; with a width of 1080 and a value of -1 it starts at x =
            // -1080.
            nextPageGameObject.transform.localPosition = new Vector3(Screen.width * (int) direction, 0);
            nextPageGameObject.SetActive(true);

            _currentPage.OnNavigatedFrom();
            _nextPage.OnNavigatedTo(newPageArgs);

            // The storyboard component is added to the current page's object and drives the slide.
            var storyboard = currentPageGameObject.AddComponent<Storyboard>();
            var slideAnimation = new DoubleAnimation
            {
                From = 0,
                To = Screen.width,
                Duration = NavigationAnimationDuration
            };
            // Moves both pages by the same amount each tick. With (int)direction = 1, width 1000
            // and value 250: current page x = -250, next page x = 1000 - 250 = 750; at value 1000
            // the next page reaches 0 and the current one is a full screen away.
            slideAnimation.Tick += value =>
            {
                var position = currentPageGameObject.transform.localPosition;
                position.x = -(float) value * (int) direction;
                currentPageGameObject.transform.localPosition = position;
                nextPageGameObject.transform.localPosition = new Vector3((int) direction * (Screen.width - (float) value),
                    0);
            };
            storyboard.Children.Add(slideAnimation);
            // Runs once the slide ends: clears the running flag, finishes both pages' lifecycle
            // and hides the page left.
            storyboard.Completed += (sender, args) =>
            {
                IsNavigationRan = false;
                _currentPage.OnNavigatedFromCompleted();

                // Puts the next page exactly at the origin, whatever position the last tick left.
                _nextPage.transform.localPosition = new Vector3(0, 0);
                _nextPage.OnNavigatedToCompleted();
                // Marks the next page's NGUI panel dirty so its widgets are rebuilt at the final
                // position.
                _nextPage.GetComponent<NGUI.Scripts.UI.UIPanel>().SetDirty();
                currentPageGameObject.SetActive(false);
                // Resets the hidden page to the origin so it is centred when shown again.
                currentPageGameObject.transform.localPosition = Vector3.zero;

                // Fires only after the current page is hidden, so StreamingAssetsLoader unloads
                // the bundles the next page doesn't use once that page is off screen.
                OnUnloadPage?.Invoke(_currentPage, _nextPage);

                if (direction == NaivgationDirection.Dismiss)
                {
                    // A dismissed page leaves the shared Pages list.
                    Assets.FenvilorLib.Unity3D.Pages.NavigationControllerBase.Pages.Remove(_currentPage);
                }
            };
            storyboard.Begin();
        }

        /// <summary>
        /// Swaps pages without animation while the loading screen is up; unlike Scrolling,
        /// navigation stays running until the next page reports it has loaded and the loading
        /// screen hides.
        /// </summary>
        private void LoadingSpine(GameObject currentPageGameObject, GameObject nextPageGameObject,
            NaivgationDirection direction,
            object newPageArgs)
        {
            // EntryPointBase.Loading is the loading screen's game object; its SpineLoadingScreen
            // component receives the show and hide callbacks.
            var spineGameLoading = EntryPointBase.Loading;
            _spineLoading = spineGameLoading.GetComponent<SpineLoadingScreen>();
            IsNavigationRan = true;
            
            spineGameLoading.SetActive(true);
            if (spineGameLoading != null)
            {
                // Assigned, not added, so a showing runs this navigation's swap only.
                _spineLoading.OnShow = () =>
                {
                    _nextPage = nextPageGameObject.GetComponent<PageBase>();
                    _currentPage = currentPageGameObject.GetComponent<PageBase>();
                    
                    OnLoadPage?.Invoke(_currentPage, _nextPage);

                    // The current page's lifecycle call and deactivation run while the loading
                    // screen covers the view.
                    _currentPage.OnNavigatedFrom();
                    currentPageGameObject.SetActive(false);

                    // No slide here: the next page goes straight to the origin.
                    nextPageGameObject.transform.localPosition = Vector3.zero;
                    nextPageGameObject.SetActive(true);

                    _nextPage.OnNavigatedTo(newPageArgs);
                    // Removing before adding keeps exactly one subscription even if the handler is
                    // already attached to this page.
                    _nextPage.OnPageLoaded -= OnPageLoaded;
                    _nextPage.OnPageLoaded += OnPageLoaded;

                    // Called at once here; the next page's OnNavigatedToCompleted waits for
                    // OnPageLoaded and the hide callback.
                    _currentPage.OnNavigatedFromCompleted();

                    OnUnloadPage?.Invoke(_currentPage, _nextPage);

                    if (direction == NaivgationDirection.Dismiss)
                    {
                        Assets.FenvilorLib.Unity3D.Pages.NavigationControllerBase.Pages.Remove(_currentPage);
                    }

                };
                // Brings up the loading screen; the page swap is in its OnShow callback set above.
                _spineLoading.Show();
            }
        }

        /// <summary>
        /// Handles the next page's OnPageLoaded event. It doesn't finish the navigation itself but
        /// sets the loading screen's hide callback, so completion waits until that screen hides;
        /// sender is the page that raised the event.
        /// </summary>
        private void OnPageLoaded(object sender,EventArgs eventArgs)
        {
            if (EntryPointBase.Loading != null)
            {
                _spineLoading.OnHide = () =>
                {
                    var nextPage = (PageBase)sender;
                    nextPage.OnNavigatedToCompleted();
                    // Unsubscribes so later loads of the same page don't set the hide callback
                    // again.
                    nextPage.OnPageLoaded -= OnPageLoaded;
                    // The loading path clears the running flag only here.
                    IsNavigationRan = false;
                };

            }
        }
    }
}
