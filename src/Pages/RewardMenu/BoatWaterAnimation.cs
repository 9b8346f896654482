/*
 * Animates the water sprite under a boat by cycling frames 1 to 3 every 0.3 seconds after Init,
 * and WaterStand stops the cycle and shows a still sprite. Sprite names are built from BoatName.
 */
using System.Collections;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace letters.Scripts.Pages.RewardMenu
{
    public class BoatWaterAnimation : MonoBehaviour
    {
        #region InspectorFields
        public UIWidget Widget;
        public UISprite Water;
        public string BoatName;
        public bool NewPierWater;
        #endregion

        #region Fields
        private const int CountWater = 3;
        /// <summary>
        /// Next frame number, wrapping from 3 back to 1.
        /// </summary>
        private int _indexWater = 1;
        #endregion

        #region Methods
        public void Init(float alpha = 1f)
        {
            Widget.alpha = alpha;
            StartCoroutine(AnimationWater());
        }

        public void WaterStand()
        {
            StopAllCoroutines();
            if (NewPierWater)
            {
                // Pier water uses the fishboat sprite for the "ferry" boat and the submarine
                // sprite for every other name.
                Water.spriteName = BoatName == "ferry" ? "fishboat_water_pier" : "submarine_water_pier";
            }
            else
            {
                Water.spriteName = "cut_water_" + BoatName + "_stand";
            }

        }

        private IEnumerator AnimationWater()
        {
            while(true)
            {
                yield return new WaitForSeconds(0.3f);
                Water.spriteName = "cut_water_" + BoatName + "_" + _indexWater;
                _indexWater++;
                if (_indexWater > CountWater)
                {
                    _indexWater = 1;
                }
            }
        }

        #endregion
    }
}
