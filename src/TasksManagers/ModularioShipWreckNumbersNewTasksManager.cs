/*
 * Supplies a single number-mode ship-wreck task. The answers come from the one serialized Task,
 * the task count is fixed at one, and finishing the game completes the exercise. Navigation is cut
 * down to the home button, and the repeat button is built through the base helper.
 */
using System;
using System.Collections.Generic;
using letters.Scripts.Pages.ShipWreck;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace letters.Scripts.TasksManagers
{
    [CreateAssetMenu(fileName = "ModularioShipWreckNumbersNew", menuName = "Modulario/Create ModularioShipWreckNumbersNew", order = 17)]
    public class ModularioShipWreckNumbersNewTasksManager : ShipWreckTasksManager
    {
        public ShipWreckTask Task;

        /// <summary>
        /// IsNumbers is NonSerialized in the base class, so it is set again each time Unity enables
        /// the asset. This makes LettersPath return the numbers prefix.
        /// </summary>
        private void OnEnable()
        {
            IsNumbers = true;
        }

        public override List<string> GetAnswersList(int taskIndex)
        {
            return Task.Letters;
        }

        public override int GetTasksCount()
        {
            return 1;
        }

        public override void OnGameFinish()
        {
            CompleteExercise();
        }

        public override void SetNavigationButtons(GameObject[] navigationButtons, Scene scene, Position homeButtonPosition = Position.LeftTop)
        {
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
