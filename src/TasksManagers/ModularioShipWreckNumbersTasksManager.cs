/*
 * Number-mode ship-wreck manager backed by a serialized list with one task per index. It shares
 * the button handling of the single-task variant but reads answers from Tasks by index, and the
 * task count follows the list length.
 */
using System;
using System.Collections.Generic;
using letters.Scripts.Pages.ShipWreck;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace letters.Scripts.TasksManagers
{
    [CreateAssetMenu(fileName = "ModularioShipWreckNumbers", menuName = "Modulario/Create ModularioShipWreckNumbers", order = 15)]
    public class ModularioShipWreckNumbersTasksManager : ShipWreckTasksManager
    {
        public List<ShipWreckTask> Tasks;

        /// <summary>
        /// Set on every enable because IsNumbers is marked NonSerialized in the base class and
        /// would otherwise stay false after loading.
        /// </summary>
        private void OnEnable()
        {
            IsNumbers = true;
        }

        public override List<string> GetAnswersList(int taskIndex)
        {
            // taskIndex must lie in 0..Tasks.Count-1; for example, with three tasks, index 3
            // throws ArgumentOutOfRangeException.
            return Tasks[taskIndex].Letters;
        }

        public override int GetTasksCount()
        {
            return Tasks.Count;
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
