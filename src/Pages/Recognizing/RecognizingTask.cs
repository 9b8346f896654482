/*
 * Serializable pair of a correct answer and its incorrect alternatives.
 */
using System.Collections.Generic;

namespace letters.Scripts.Pages.Recognizing
{
    [System.Serializable]
    public class RecognizingTask
    {
        public string CorrectAnswer;
        public List<string> IncorrectAnswers;
    }
}
