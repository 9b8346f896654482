/*
 * Base ship-wreck manager. Answers are the active letter set as one-character strings, there is
 * one task, and LettersPath picks a prefix from IsNumbers and SoundType.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

namespace letters.Scripts.TasksManagers
{
    [CreateAssetMenu(fileName = "ShipWreckTasksManager", menuName = "Modulario/Create ShipWreckTasksManager", order = 14)]
    public class ShipWreckTasksManager : LettersGameTasksManager
    {
        public readonly Dictionary<SoundType, string> LettersPaths = new Dictionary<SoundType, string>
        {
            {SoundType.letterNames, "LettersNames/" }, {SoundType.letterSounds, "LettersSounds/"}
        };
        public SoundType SoundType;
        /// <summary>
        /// NonSerialized, so its value is not stored in the asset; the number-mode subclasses set
        /// it in OnEnable.
        /// </summary>
        [NonSerialized]
        public bool IsNumbers;

        public string LettersPath
        {
            get
            {
                if(IsNumbers)
                    return "NumbersNames/en_";
                // A SoundType with no entry in LettersPaths would throw KeyNotFoundException here.
                return LettersPaths[SoundType];
            }
        }
        public virtual List<string> GetAnswersList(int taskIndex)
        {
            var options = ((Application) Assets.FenvilorLib.Unity3D.Application.EntryPointBase.Current).AppOptions;

            // Each char becomes its own string, so the letters 'a' and 'b' give "a" and "b".
            return ActiveLetters.GetLettersList(options.CurrentLettersSet).Select(c => c.ToString()).ToList();
        }

        public virtual int GetTasksCount()
        {
            return 1;
        }
    }
}
