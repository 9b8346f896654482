/*
 * Naming game manager with a configured list of letter pairs and fixed resource folder prefixes
 * for the letter and name sounds; a finished game completes the exercise, and the page's
 * navigation buttons are replaced by a home and a repeat button.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D.Modulario;
using Boomlagoon.JSON;
using UnityEngine;

namespace letters.Scripts.TasksManagers
{
    [CreateAssetMenu(fileName = "ModularioNaming", menuName = "Modulario/Create ModularioNaming", order = 7)]
    public class ModularioNamingTasksManager : NamingTasksManager
    {
        #region Fields
        
        
        /// <summary>
        /// Each pair is cast to a char by GetLettersList; an empty list gives no letters.
        /// </summary>
        public List<LettersPair> Letters = new List<LettersPair>();

        public override List<char> GetLettersList()
        {
            // Builds a new list on each call, keeping the configured order.
            return Letters.Select(a => (char) a).ToList();
        }

        /// <summary>
        /// Replace the base class's path prefixes with fixed folders.
        /// </summary>
        public override string LettersPath => "LettersSounds/";
        public override string FishNamePath => "Acts/Naming/Sounds/";

        #endregion

        #region Public

       
        public override void OnGameFinish()
        {
            CompleteExercise();
        }
        
        public override void SetNavigationButtons(GameObject[] navigationButtons, UnityEngine.SceneManagement.Scene scene,
            Position homeButtonPosition = Position.LeftTop)
        {
            foreach (var navigationButton in navigationButtons)
            {
                // Hides every given button before adding the home button at homeButtonPosition.
                navigationButton.SetActive(false);
            }
            InitHomeButton(scene,homeButtonPosition);
        }

        public override void SetRepeatAssignmentButton(GameObject existingButton, System.Action action, UnityEngine.SceneManagement.Scene scene,
            Position buttonPosition = Position.LeftBottom)
        {
            // existingButton is ignored; a new repeat button goes at buttonPosition.
            InitRepeatAssignmentButton(action,scene,buttonPosition);
        }
        
        #endregion
    }
}
