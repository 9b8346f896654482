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

        /// <summary>
        /// The accepted area is asymmetric: 2048 either side horizontally, 400 below and 200 above
        /// the trunk.
        /// </summary>
        public bool IsNearly(Transform coin)
        {
            var minX = transform.localPosition.x;
            var minY = transform.localPosition.y;
            var position = coin.localPosition;

            return position.x > minX - 2048 &&
                   position.x < minX + 2048 &&
                   position.y > minY - 400 &&
                   position.y < minY + 200;
        }

    }
}
