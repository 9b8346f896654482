using System.Collections.Generic;

namespace letters.Scripts.TasksManagers
{
    /// <summary>
    /// The letters sets: the lower-case alphabet in order, cut into sets of 3 or 4 letters.
    /// </summary>
    public static class ActiveLetters
    {
        private static readonly string[] Sets = { "abc", "def", "ghij", "klmn", "opqr", "stuv", "wxyz" };

        /// <summary>
        /// Returns a new list on every call, since callers change it.
        /// </summary>
        public static List<char> GetLettersList(int set)
        {
            return new List<char>(Sets[set]);
        }
    }
}
