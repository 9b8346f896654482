/*
 * A reward piece that is either waiting at StartPosition with its group shown or placed at
 * EndPosition. While dragged, MoveTo keeps it on screen, and OnPressDown and OnPressUp switch its
 * depth and groups for the drag.
 */
using Assets.FenvilorLib.Unity3D.Layout;
using NGUI.Scripts.UI;
using UnityEngine;

namespace letters.Scripts.Pages.Rewards
{
    public class RewardPart : MonoBehaviour
    {
        #region InspectorFields
        public UITexture View;
        public BoxCollider BoxCollider;
        public GameObject Group;
        public GameObject GroupBack;
        public Vector3 StartPosition;
        public Vector3 EndPosition;
        public int Depth;
        #endregion

        #region Methods
        /// <summary>
        /// An active piece waits at StartPosition with its collider off; an inactive one sits at
        /// EndPosition and is shown only when show is true.
        /// </summary>
        public void Init(bool active, bool show)
        {
            if (active)
            {
                GroupBack.SetActive(false);
                BoxCollider.enabled = false;
                gameObject.transform.localPosition = StartPosition;
                Group.SetActive(true);
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.transform.localPosition = EndPosition;
                Group.SetActive(false);
                gameObject.SetActive(show);
            }
        }

        /// <summary>
        /// Clamps the position so View stays within the screen scaled by scaleCoeff: with a 2048
        /// wide screen, coefficient 1 and a view 200 wide, x is kept within plus or minus 924.
        /// </summary>
        public void MoveTo(Vector2 newPosition, float scaleCoeff)
        {
            Vector2 worldScale = Stretch.ScreenSize / scaleCoeff;
            float limitX = (worldScale.x - View.width) * 0.5f;
            float limitY = (worldScale.y - View.height) * 0.5f;

            if (newPosition.x < -limitX)
            {
                newPosition.x = -limitX;
            }
            if (newPosition.y < -limitY)
            {
                newPosition.y = -limitY;
            }
            if (newPosition.x > limitX)
            {
                newPosition.x = limitX;
            }
            if (newPosition.y > limitY)
            {
                newPosition.y = limitY;
            }

            transform.localPosition = newPosition;
        }

        public void OnPressDown()
        {
            // Depth 30 draws the dragged piece above the others until OnPressUp restores Depth.
            View.depth = 30;

            if (GroupBack != null)
            {
                GroupBack.SetActive(true);
            }
            if (Group.activeSelf)
            {
                Group.SetActive(false);
            }
        }

        public void OnPressUp()
        {
            // Releasing places the piece at EndPosition and keeps it visible.
            Init(false, true);
            View.depth = Depth;
        }
        #endregion
    }
}
