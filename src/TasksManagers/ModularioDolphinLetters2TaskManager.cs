/*
 * Dolphin game manager whose rounds come from a configured list of tasks rather than the active
 * letter set. Each GetAnswers call ignores countPair, takes one task with Pop and returns its
 * correct answers followed by its incorrect ones, keeping the correct ones as Questions. When the
 * game ends it completes the exercise instead of opening the rewards page, and it replaces the
 * page's navigation buttons with its own home and repeat buttons.
 */
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using Boomlagoon.JSON;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

namespace letters.Scripts.TasksManagers
{
    [CreateAssetMenu(fileName = "ModularioDolphinLetters2", menuName = "Modulario/Create ModularioDolphinLetters2",
        order = 17)]
    public class ModularioDolphinLetters2TaskManager : DolphinTaskManager
    {
        public List<DolphinTasks> Tasks = new List<DolphinTasks>();

        public override List<string> GetAnswers(int countPair)
        {
            var answers = new List<string>();

            // The task taken here supplies both the answers and Questions for this round.
            var tasks = Tasks.Pop();
            answers.AddRange(tasks.CorrectAnswers);
            answers.AddRange(tasks.IncorrectAnswers);
            
            Questions = new List<string>();
            Questions.AddRange(tasks.CorrectAnswers);
            return answers;
        }
        
        public override int GetRoundsCount()
        {
            // Number of tasks in the list at the moment of the call.
            return Tasks.Count;
        }

        public override void OnGameFinish()
        {
            CompleteExercise();
        }

        public override void SetNavigationButtons(GameObject[] navigationButtons, Scene scene,
            Position homeButtonPosition = Position.LeftTop)
        {
            // Hides every given button, then adds a home button at the requested position, top
            // left by default.
            foreach (var navigationButton in navigationButtons)
            {
                navigationButton.SetActive(false);
            }
            InitHomeButton(scene,homeButtonPosition);
        }

        public override void SetRepeatAssignmentButton(GameObject existingButton, System.Action action, Scene scene,
            Position buttonPosition = Position.LeftBottom)
        {
            // existingButton is ignored; a new repeat button is built at the given position,
            // bottom left by default.
            InitRepeatAssignmentButton(action,scene,buttonPosition);
        }
    }
}
