// Replacement of the maker's framework: the base of tasks managers, the assets that drive an
// activity page. In the standalone game the page's own home button goes back and the repeat
// button (if any) repeats the task; in the Modulario host, InitHomeButton and
// InitRepeatAssignmentButton make those buttons on the page for the exercise, and CompleteExercise
// tells the host that the exercise is done.
using System;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Layout;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.Pages;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.FenvilorLib.Unity3D.Modulario
{
    public abstract class TasksManagerBase : ScriptableObject
    {
        // Distance of a made button from the corners of the page.
        private const float CornerMargin = 100;

        private UIButtonSimpleBase _homeButton;
        private UIButtonSimpleBase _repeatButton;
        private Action _repeatAction;
        private bool _repeatInteractable = true;

        // The page this manager drives.
        public PageBase PageBase { get; private set; }

        // False holds the repeat button (while the task is spoken).
        public bool RepeatAssignmentInteractable
        {
            set
            {
                _repeatInteractable = value;
                if (_repeatButton != null)
                {
                    _repeatButton.Interactable = value;
                }
            }
        }

        public void SetPageBase(PageBase page)
        {
            PageBase = page;
        }

        public virtual void OnGameFinish()
        {
            CompleteExercise();
        }

        // Shows the page's navigation buttons and makes the plain ones (home buttons) go back; one
        // that is already a button (Forming's Next/Prev) has its own clicks.
        public virtual void SetNavigationButtons(GameObject[] navigationButtons, Scene scene,
            Position homeButtonPosition = Position.LeftTop)
        {
            foreach (var button in navigationButtons)
            {
                button.SetActive(true);
                if (button.GetComponent<UIButtonSimpleBase>() == null)
                {
                    WireHome(button.AddComponent<UIButtonSimpleBase>());
                }
            }
        }

        // An existing button repeats the task through action; with none there is no repeat button.
        public virtual void SetRepeatAssignmentButton(GameObject existingButton, Action action, Scene scene,
            Position buttonPosition = Position.LeftBottom)
        {
            _repeatAction = action;
            if (existingButton != null)
            {
                WireRepeat(existingButton.GetComponent<UIButtonSimpleBase>() ?? existingButton.AddComponent<UIButtonSimpleBase>());
            }
        }

        // Makes a home button in the page's corner (once), which goes back.
        protected void InitHomeButton(Scene scene, Position position)
        {
            if (_homeButton == null)
            {
                _homeButton = MakeButton<UIButtonSimpleBase>("ModularioHomeButton", "home_button", position);
            }
            WireHome(_homeButton);
        }

        // Makes a repeat button in the page's corner (once), which calls action.
        protected void InitRepeatAssignmentButton(Action action, Scene scene, Position position)
        {
            _repeatAction = action;
            if (_repeatButton == null)
            {
                _repeatButton = MakeButton<UIButtonLockable>("ModularioRepeatButton", "repeat_button", position);
            }
            WireRepeat(_repeatButton);
        }

        protected void CompleteExercise()
        {
            ModularioHost.CompleteExercise(this);
        }

        private void WireHome(UIButtonSimpleBase button)
        {
            button.Click -= OnHomeClick;
            button.Click += OnHomeClick;
        }

        private void WireRepeat(UIButtonSimpleBase button)
        {
            _repeatButton = button;
            button.Interactable = _repeatInteractable;
            button.Click -= OnRepeatClick;
            button.Click += OnRepeatClick;
        }

        private void OnHomeClick(object sender, EventArgs e)
        {
            EntryPointBase.NavigationController.GoBack();
        }

        private void OnRepeatClick(object sender, EventArgs e)
        {
            if (_repeatAction != null)
            {
                _repeatAction();
            }
        }

        private T MakeButton<T>(string name, string sprite, Position position) where T : UIButtonSimpleBase
        {
            // A page sets its buttons before SetPageBase, so on its first visit the page is the
            // one being shown, the last in the history.
            var page = PageBase != null ? PageBase : NavigationControllerBase.Pages[NavigationControllerBase.Pages.Count - 1];
            var go = new GameObject(name);
            go.transform.SetParent(page.transform, false);
            var corner = Stretch.ScreenSize * 0.5f - new Vector2(CornerMargin, CornerMargin);
            go.transform.localPosition = new Vector3(-corner.x, position == Position.LeftTop ? corner.y : -corner.y, 0);
            go.AddComponent<UISprite>().spriteName = sprite;
            go.AddComponent<ExerciseButton>();
            return go.AddComponent<T>();
        }

        // A made button belongs to the exercise: leaving its page ends the exercise (the host app
        // unloads it) and destroys the button, so the next exercise makes its own.
        private class ExerciseButton : MonoBehaviour
        {
            private void OnDisable()
            {
                Destroy(gameObject);
            }
        }
    }
}
