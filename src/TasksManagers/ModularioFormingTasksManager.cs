/*
 * Forming game manager for a single letter chosen on the asset: GetLettersList returns just that
 * letter, the game finish completes the exercise, and the page's navigation buttons are hidden in
 * favour of a home button and a repeat button this manager creates.
 */
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Modulario;
using Boomlagoon.JSON;
using UnityEngine;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;

namespace letters.Scripts.TasksManagers
{
    [CreateAssetMenu(fileName = "ModularioForming", menuName = "Modulario/Create ModularioForming", order = 5)]
    public class ModularioFormingTasksManager : FormingTasksManager
    {
        #region Fields

        /// <summary>
        /// Letter pair to practise, Aa unless set; converted to a char by a cast in GetLettersList.
        /// </summary>
        public LettersPair Letter = LettersPair.Aa;

        #endregion
        
        #region Public

        public override List<char> GetLettersList()
        {
            // A new one-element list on each call.
            return new List<char> {(char) Letter};
        }

        public override void OnGameFinish()
        {
            CompleteExercise();
        }
        
        public override void SetNavigationButtons(GameObject[] navigationButtons, UnityEngine.SceneManagement.Scene scene,
            Position homeButtonPosition = Position.LeftTop)
        {
            // Hides every given navigation button before adding the home button at
            // homeButtonPosition.
            foreach (var navigationButton in navigationButtons)
            {
                navigationButton.SetActive(false);
            }
            InitHomeButton(scene,homeButtonPosition);
        }

        public override void SetRepeatAssignmentButton(GameObject existingButton, System.Action action, UnityEngine.SceneManagement.Scene scene,
            Position buttonPosition = Position.LeftBottom)
        {
            // existingButton goes unused; a repeat button is created at buttonPosition.
            InitRepeatAssignmentButton(action,scene,buttonPosition);
        }

        #endregion
    }
}
