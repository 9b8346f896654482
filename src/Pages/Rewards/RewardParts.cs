/*
 * Holds the inspector-assigned list of reward pieces.
 */
using System.Collections.Generic;
using UnityEngine;

namespace letters.Scripts.Pages.Rewards
{
    public class RewardParts : MonoBehaviour
    {
        #region InspectorFields
        public List<RewardPart> Parts = new List<RewardPart>();
        #endregion
    }
}
