/*
 * Recognizing-game manager that derives its tasks from the active letter set. There is one task
 * per letter, and the correct answer is taken by index and uppercased in baby mode. It also
 * supplies a fixed pool of 26 distractor entries and three questions per round.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using letters.Scripts.Pages.Recognizing;

namespace letters.Scripts.TasksManagers
{
    [CreateAssetMenu(fileName = "RecognizingTasksManager", menuName = "Modulario/Create RecognizingTasksManager", order = 8)]
    public class RecognizingTaskManager : LettersGameTasksManager
    {
        public List<RecognizingTask> Tasks;
        public bool IsNumbers;

        public virtual string GetCorrectLetter(int index)
        {
            var options = ((Application) Assets.FenvilorLib.Unity3D.Application.EntryPointBase.Current).AppOptions;

            var letter = ActiveLetters.GetLettersList(options.CurrentLettersSet)[index].ToString();

            // For example, letter 'g' becomes "G" in baby mode and stays "g" otherwise.
            return options.IsBabyMode ? letter.ToUpper() : letter;
        }

        public virtual List<string> GetIncorrectLetters(int index)
        {
            // A new list is built on every call, so callers may change it without affecting later
            // calls.
            var letters = new List<string>();
            var isBabyMode = ((Application) Assets.FenvilorLib.Unity3D.Application.EntryPointBase.Current).AppOptions.IsBabyMode;
            // In baby mode the list holds 26 empty strings. Otherwise it holds one entry per
            // character from 'a' to 'z'.
            if (isBabyMode)
            {
                for (int i = 0; i < 26; i++)
                    letters.Add(string.Empty);
            }
            else
            {
                for (char letter = 'a'; letter <= 'z'; letter++)
                    letters.Add(letter.ToString());
            }

            return letters;
        }

        public virtual int GetTasksCount()
        {
            
            var options = ((Application) Assets.FenvilorLib.Unity3D.Application.EntryPointBase.Current).AppOptions;
            
            // The count matches the valid indexes for GetCorrectLetter: with a set of 5 letters,
            // indexes 0 to 4 are valid.
            return ActiveLetters.GetLettersList(options.CurrentLettersSet).Count;
        }

        public virtual int GetRoundQuestionsCount()
        {
            return 3;
        }
    }
}
