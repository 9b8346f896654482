/*
 * Recognizing game manager whose rounds come from the inherited Tasks list: for a task index it
 * returns that task's correct answer and incorrect answers, the task count bounds the index, and
 * each round asks two questions. The game finish completes the exercise, and the navigation
 * buttons give way to a home and a repeat button.
 */
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Modulario;
using Boomlagoon.JSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace letters.Scripts.TasksManagers
{
    [CreateAssetMenu(fileName = "ModularioRecognizing", menuName = "Modulario/Create ModularioRecognizing", order = 9)]
    public class ModularioRecognizingTaskManager : RecognizingTaskManager
    {
        #region Public

        public override string GetCorrectLetter(int index)
        {
            // index runs from 0 to GetTasksCount() - 1.
            return Tasks[index].CorrectAnswer;
        }

        public override List<string> GetIncorrectLetters(int index)
        {
            // Returns the task's list itself.
            return Tasks[index].IncorrectAnswers;
        }

        public override int GetTasksCount()
        {
            return Tasks.Count;
        }

        public override void OnGameFinish()
        {
            CompleteExercise();
        }
        
        public override void SetNavigationButtons(GameObject[] navigationButtons, Scene scene,
            Position homeButtonPosition = Position.LeftTop)
        {
            foreach (var navigationButton in navigationButtons)
            {
                // All given buttons are hidden, then a home button is added at homeButtonPosition.
                navigationButton.SetActive(false);
            }
            InitHomeButton(scene,homeButtonPosition);
        }

        public override void SetRepeatAssignmentButton(GameObject existingButton, System.Action action, Scene scene,
            Position buttonPosition = Position.LeftBottom)
        {
            // existingButton is ignored; a repeat button is built at buttonPosition.
            InitRepeatAssignmentButton(action,scene,buttonPosition);
        }

        public override int GetRoundQuestionsCount()
        {
            // Two questions per round, whatever the task count.
            return 2;
        }

        #endregion
    }
}
