/*
 * Lower-case game manager that plays a list of letters set on the asset instead of the active
 * letter set; a finished game completes the exercise, and the page's navigation buttons are
 * replaced by a home button and a repeat button.
 */
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Modulario;
using Boomlagoon.JSON;
using UnityEngine;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;

namespace letters.Scripts.TasksManagers
{
 [CreateAssetMenu(fileName = "ModularioLowerCase", menuName = "Modulario/Create ModularioLowerCase", order = 11)]
    public class ModularioLowerCaseTaskManager : LowerCaseTaskManager
    {
        #region Fields

        public List<char> Letters;

        #endregion

        #region Public
        
         public override List<char> GetLettersList()
        {
            // Returns the configured list itself, not a copy, so changes made by a caller reach
            // the asset's list.
            return Letters;
        }

        public override void OnGameFinish()
        {
            // Completes the exercise rather than opening the rewards page.
            CompleteExercise();
        }
        
        public override void SetNavigationButtons(GameObject[] navigationButtons, UnityEngine.SceneManagement.Scene scene,
            Position homeButtonPosition = Position.LeftTop)
        {
            foreach (var navigationButton in navigationButtons)
            {
                // Hides each given button, then adds a home button at homeButtonPosition.
                navigationButton.SetActive(false);
            }
            InitHomeButton(scene,homeButtonPosition);
        }

        public override void SetRepeatAssignmentButton(GameObject existingButton, System.Action action, UnityEngine.SceneManagement.Scene scene,
            Position buttonPosition = Position.LeftBottom)
        {
            // existingButton is not used; a repeat button is built at buttonPosition.
            InitRepeatAssignmentButton(action,scene,buttonPosition);
        }

        #endregion
    }
}
