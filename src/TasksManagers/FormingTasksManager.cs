/*
 * Supplies the forming game with the active letter set and the resource folder prefixes to load
 * letter audio from.
 */
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D;
using Assets.FenvilorLib.Unity3D.Application;
using UnityEngine;

namespace letters.Scripts.TasksManagers
{
    [CreateAssetMenu(fileName = "FormingTasksManager", menuName = "Modulario/Create FormingTasksManager", order = 4)]
    public class FormingTasksManager : LettersGameTasksManager
    {
        #region Fields

        public SoundType SoundType;
        

       

        #endregion
        
        /// <summary>
        /// Only the names folder when SoundType is Pictures, otherwise the names and the sounds
        /// folders; a new array on each read.
        /// </summary>
        public string[] LettersPath =>
            SoundType == SoundType.Pictures
                ? new[] {"LettersNames/"}
                : new[] {"LettersNames/", "LettersSounds/"};

        #region Public

        /// <summary>
        /// Virtual so a Modulario variant can return a fixed letter instead of the active set.
        /// </summary>
        public virtual List<char> GetLettersList()
        {
            var options = ((Application) EntryPointBase.Current).AppOptions;
            return ActiveLetters.GetLettersList(options.CurrentLettersSet);
        }

        #endregion
    }
}
