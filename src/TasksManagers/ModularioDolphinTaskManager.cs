/*
 * Dolphin game manager with fixed answer lists set on the asset: every round gets the same correct
 * and incorrect answers, and the round count is a configured number. DolphinTasks is the per-round
 * task shape used by the task-list variants. As with the other Modulario managers, the game finish
 * completes the exercise and the page's navigation buttons are replaced by a home and a repeat
 * button.
 */
using System;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using Boomlagoon.JSON;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

namespace letters.Scripts.TasksManagers
{
    /// <summary>
    /// One round's answers: CorrectAnswers become questions, IncorrectAnswers are extra options;
    /// serializable so lists of tasks can be set in the Inspector.
    /// </summary>
    [Serializable]
    public class DolphinTasks
    {
        public List<string> CorrectAnswers;
        public List<string> IncorrectAnswers;
    }

    [CreateAssetMenu(fileName = "ModularioDolphin", menuName = "Modulario/Create ModularioDolphin",
        order = 17)]
    public class ModularioDolphinTaskManager : DolphinTaskManager
    {
        #region Fields

        public int RoundsCount;
        public List<string> CorrectAnswers;
        public List<string> IncorrectAnswers;
        
        #endregion

        #region Public

        /// <summary>
        /// countPair is ignored; the result is CorrectAnswers then IncorrectAnswers, the same lists
        /// every round, with Questions rebuilt from CorrectAnswers.
        /// </summary>
        public override List<string> GetAnswers(int countPair)
        {
            var answers = new List<string>();
            answers.AddRange(CorrectAnswers);
            answers.AddRange(IncorrectAnswers);
            Questions = new List<string>();
            Questions.AddRange(CorrectAnswers);
            return answers;
        }

        public override int GetRoundsCount()
        {
            // Set on the asset and not derived from the size of the answer lists.
            return RoundsCount;
        }

        public override void OnGameFinish()
        {
            CompleteExercise();
        }

        public override void SetNavigationButtons(GameObject[] navigationButtons, Scene scene,
            Position homeButtonPosition = Position.LeftTop)
        {
            // Hides all given buttons, then adds a home button at the requested position.
            foreach (var navigationButton in navigationButtons)
            {
                navigationButton.SetActive(false);
            }
            InitHomeButton(scene,homeButtonPosition);
        }

        public override void SetRepeatAssignmentButton(GameObject existingButton, Action action, Scene scene,
            Position buttonPosition = Position.LeftBottom)
        {
            // Builds its own repeat button; existingButton is not used.
            InitRepeatAssignmentButton(action,scene,buttonPosition);
        }

        #endregion
    }
}
