/*
 * Swaps the trunk sprite by numbered name and tests whether a coin lies in a wide box around the
 * trunk.
 */
using NGUI.Scripts.UI;
using UnityEngine;

namespace letters.Scripts.Pages.ShipWreck
{
    public class TrunkController : MonoBehaviour
    {
        public Transform Trunk;
        public UISprite TrunkSprite;

        public void SetTrunkSprite(int index)
        {
            TrunkSprite.spriteName = "cut_panel_trunk_" + index;
        }

        public bool IsNearly(Transform coin)
        {
            var trunkX = transform.localPosition.x;
            var trunkY = transform.localPosition.y;
            var position = coin.localPosition;

            // Uses this component's transform. The box reaches 2048 either side in X, 400 below
            // and 200 above. A coin 399 below passes and 400 below fails.
            return position.x > trunkX - 2048 &&
                   position.x < trunkX + 2048 &&
                   position.y > trunkY - 400 &&
                   position.y < trunkY + 200;
        }

    }
}
