/*
 * Letter-mode ship-wreck manager with a serialized task list. It leaves IsNumbers false, so
 * LettersPath follows SoundType. Answers come from the indexed task, and the count follows the
 * list.
 */
using System;
using System.Collections.Generic;
using letters.Scripts.Pages.ShipWreck;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace letters.Scripts.TasksManagers
{
    [CreateAssetMenu(fileName = "ModularioShipWreck", menuName = "Modulario/Create ModularioShipWreck", order = 15)]
    public class ModularioShipWreckTasksManager : ShipWreckTasksManager
    {
        public List<ShipWreckTask> Tasks;

        public override List<string> GetAnswersList(int taskIndex)
        {
            return Tasks[taskIndex].Letters;
        }

        public override int GetTasksCount()
        {
            // Returns zero for an empty list, and then no index is valid for GetAnswersList.
            return Tasks.Count;
        }

        public override void OnGameFinish()
        {
            CompleteExercise();
        }

        public override void SetNavigationButtons(GameObject[] navigationButtons, Scene scene, Position homeButtonPosition = Position.LeftTop)
        {
            // Every passed navigation button is deactivated first, and then InitHomeButton handles
            // the home button at the given position, top left by default.
            foreach (var button in navigationButtons)
            {
                button.SetActive(false);
            }
            InitHomeButton(scene, homeButtonPosition);
        }

        public override void SetRepeatAssignmentButton(GameObject existingButton, Action action, Scene scene, Position buttonPosition = Position.LeftBottom)
        {
            InitRepeatAssignmentButton(action, scene, buttonPosition);
        }
    }
}
