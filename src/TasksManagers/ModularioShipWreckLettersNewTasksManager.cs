/*
 * Shipwreck game manager with a single task set on the asset: every request for answers returns
 * that task's letters and the task count is one. A finished game completes the exercise, and the
 * page's navigation buttons are replaced by a home button and a repeat button.
 */
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Modulario;
using Boomlagoon.JSON;
using letters.Scripts.Pages.ShipWreck;
using UnityEngine;

namespace letters.Scripts.TasksManagers
{

    [CreateAssetMenu(fileName = "ModularioShipWreckLettersNew", menuName = "Modulario/Create ModularioShipWreckLettersNew",
        order = 16)]
    public class ModularioShipWreckLettersNewTasksManager : ShipWreckTasksManager
    {
        public ShipWreckTask Task;

        /// <summary>
        /// taskIndex is ignored; the single task's letter list is returned itself.
        /// </summary>
        public override List<string> GetAnswersList(int taskIndex)
        {
            return Task.Letters;
        }

        public override int GetTasksCount()
        {
            // One task, matching the single Task field.
            return 1;
        }

        public override void OnGameFinish()
        {
            // Completes the exercise instead of navigating to the rewards page.
            CompleteExercise();
        }

        public override void SetNavigationButtons(GameObject[] navigationButtons, UnityEngine.SceneManagement.Scene scene,
            Position homeButtonPosition = Position.LeftTop)
        {
            foreach (var navigationButton in navigationButtons)
            {
                // Hides every given button, then adds the home button at homeButtonPosition.
                navigationButton.SetActive(false);
            }
            InitHomeButton(scene,homeButtonPosition);
        }

        public override void SetRepeatAssignmentButton(GameObject existingButton, System.Action action, UnityEngine.SceneManagement.Scene scene,
            Position buttonPosition = Position.LeftBottom)
        {
            // existingButton is unused; a repeat button is built at buttonPosition.
            InitRepeatAssignmentButton(action,scene,buttonPosition);
        }
    }
}
