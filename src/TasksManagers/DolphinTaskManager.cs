/*
 * Builds the letter cards for a dolphin game round from the active letter set and records which of
 * them are questions. GetAnswers picks countPair random letters and turns all but the last into an
 * upper/lower pair, storing those pairs in Questions, then appends the last letter once as a lone
 * card.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.StandardClasses;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using Assets.FenvilorLib.Unity3D.Audio;
using UnityEngine;

namespace letters.Scripts.TasksManagers
{
    [CreateAssetMenu(fileName = "DolphinTasksManager", menuName = "Modulario/Create DolphinTasksManager",
        order = 16)]
    public class DolphinTaskManager : LettersGameTasksManager
    {
        #region Fields

      

        public List<string> Questions;
        /// <summary>
        /// Not serialized, so each loaded asset starts with these initial values; subclasses may
        /// set them.
        /// </summary>
        [System.NonSerialized]
        public bool IsNumbers = false;
        [System.NonSerialized]
        public int WinTarget = 2;

        #endregion
        
        #region Public

        /// <summary>
        /// Needs the active set to hold at least countPair letters for the indexing below. Trace
        /// with countPair 3 and shuffled letters a, b, c outside baby mode: answers a, A, b, B,
        /// then c or C at random; Questions is a, A, b, B. In baby mode both cards of a pair are
        /// upper case and the last is always upper case.
        /// </summary>
        public virtual List<string> GetAnswers(int countPair)
        {
            var options = ((Application) EntryPointBase.Current).AppOptions;
            var letters = ActiveLetters.GetLettersList(options.CurrentLettersSet);
            // Removes random letters until countPair remain; the upper bound of the integer
            // Random.Range is exclusive, so any letter can be removed.
            while (letters.Count > countPair)
            {
                var index = Random.Range(0,letters.Count);
                letters.RemoveAt(index);
            }

            letters.Shuffle();

            var answers = new List<string>();
            for (var i = 0; i < countPair - 1; i++)
            {
                answers.Add(options.IsBabyMode ? letters[i].ToString().ToUpper() : letters[i].ToString());
                answers.Add(letters[i].ToString().ToUpper());
            }

            // Replaced on every call, so Questions holds only the latest round.
            Questions = new List<string>();
            Questions.AddRange(answers);

            var randomLetter = Random.Range(0, 2) == 0 && !options.IsBabyMode
                ? letters[countPair - 1].ToString()
                : letters[countPair - 1].ToString().ToUpper();
            
            answers.Add(randomLetter);
            return answers;
        }
        

        /// <summary>
        /// Fixed at three rounds here; subclasses override it.
        /// </summary>
        public virtual int GetRoundsCount()
        {
            return 3;
        }

        #endregion
    }
}
