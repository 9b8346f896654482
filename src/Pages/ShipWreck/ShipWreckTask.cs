/*
 * Serializable holder for the list of letters a task uses.
 */
using System.Collections.Generic;

namespace letters.Scripts.Pages.ShipWreck
{
    [System.Serializable]
    public class ShipWreckTask
    {
        public List<string> Letters;
    }
}
