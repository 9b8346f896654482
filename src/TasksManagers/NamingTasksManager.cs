/*
 * Naming-game manager that exposes the letters of the currently selected set and two path
 * prefixes, all of which subclasses may override.
 */
using System.Collections.Generic;
using UnityEngine;

namespace letters.Scripts.TasksManagers
{
    [CreateAssetMenu(fileName = "NamingTasksManager", menuName = "Modulario/Create NamingTasksManager", order = 6)]
    public class NamingTasksManager : LettersGameTasksManager
    {
        public virtual List<char> GetLettersList()
        {
            // The cast throws InvalidCastException if the current entry point is not this app's
            // Application type.
            var options = ((Application) Assets.FenvilorLib.Unity3D.Application.EntryPointBase.Current).AppOptions;
            return ActiveLetters.GetLettersList(options.CurrentLettersSet);
        }

        public virtual string LettersPath
        {
            get { return "LettersNames/"; }
        }

        public virtual string FishNamePath
        {
            get { return "Acts/Naming/Names/"; }
        }
    }
}
