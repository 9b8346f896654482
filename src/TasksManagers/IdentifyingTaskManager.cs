/*
 * Gives the identifying game the letters of the current letter set, as chosen in the application
 * options.
 */
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Application;
using UnityEngine;

namespace letters.Scripts.TasksManagers
{
    [CreateAssetMenu(fileName = "IdentifyingTaskManager", menuName = "Modulario/Create IdentifyingTasksManager",
        order = 12)]
    public class IdentifyingTaskManager : LettersGameTasksManager
    {
       
        /// <summary>
        /// Reads the options on each call, so a change of letter set takes effect on the next call;
        /// overridden to return a single letter.
        /// </summary>
        public virtual List<char> GetLettersList()
        {
            var options = ((Application) EntryPointBase.Current).AppOptions;

            return ActiveLetters.GetLettersList(options.CurrentLettersSet);
        }
    }
}
