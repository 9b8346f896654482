/*
 * Identifying game manager fixed to one letter set on the asset: GetLettersList returns only that
 * letter, a finished game completes the exercise, and the page's navigation buttons give way to a
 * home button and repeat button made here.
 */
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Modulario;
using Boomlagoon.JSON;
using UnityEngine;
using UnityEngine.Serialization;

namespace letters.Scripts.TasksManagers
{
    [CreateAssetMenu(fileName = "ModularioIdentifying", menuName = "Modulario/Create ModularioIdentifying", order = 13)]
    public class ModularioIdentifyingTaskManager : IdentifyingTaskManager
    {
        #region Fields

        public char Letter;
        

        #endregion

        #region Public

        public override List<char> GetLettersList()
        {
            // A new one-element list on each call, independent of the current letter set.
            return new List<char> {Letter};
        }

        public override void OnGameFinish()
        {
            // Completes the exercise instead of going to the rewards page.
            CompleteExercise();
        }
        
        public override void SetNavigationButtons(GameObject[] navigationButtons, UnityEngine.SceneManagement.Scene scene,
            Position homeButtonPosition = Position.LeftTop)
        {
            // Hides each given button, then adds a home button at the requested position.
            foreach (var navigationButton in navigationButtons)
            {
                navigationButton.SetActive(false);
            }
            InitHomeButton(scene,homeButtonPosition);
        }

        public override void SetRepeatAssignmentButton(GameObject existingButton, System.Action action, UnityEngine.SceneManagement.Scene scene,
            Position buttonPosition = Position.LeftBottom)
        {
            // Ignores existingButton; creates a repeat button at buttonPosition.
            InitRepeatAssignmentButton(action,scene,buttonPosition);
        }

        #endregion
    }
}
