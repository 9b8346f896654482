/*
 * Base task manager for the letter games; when a game finishes it sends the player to the rewards
 * page of the page that hosts it.
 */
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Pages;
using Assets.FenvilorLib.Unity3D.Modulario;
using letters.Scripts.Pages;
using UnityEngine;

namespace letters.Scripts.TasksManagers
{
    [CreateAssetMenu(fileName = "TasksManager", menuName = "Modulario/Create LettersGameTasksManager", order = 2)]
    public class LettersGameTasksManager : TasksManagerBase
    {

        public override void OnGameFinish()
        {
            // The cast requires the hosting page to be a LettersGamePageBase; Modulario subclasses
            // override this method and call CompleteExercise instead.
            var lettersPage = (LettersGamePageBase) PageBase;
            EntryPointBase.NavigationController.NavitageTo(lettersPage.RewardsPage);
        }
    }
}
