/*
 * Represents one movable piece of a letter as a MonoBehaviour. It can hit-test a point against its
 * own rectangle and test whether a position lies within a tolerance of a target. It can also move
 * while clamped to the screen, and snap to TargetPosition, which marks it snapped and raises its
 * draw depth.
 */
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Layout;
using NGUI.Scripts.UI;
using letters.Scripts.Common;
using UnityEngine;

namespace letters.Scripts.Pages.Forming
{
    public class LetterPiece : MonoBehaviour
    {
        public bool IsSnapped;
        public UITexture View;
        public Vector2 TargetPosition;

        /// <summary>
        /// Tests a point against a rectangle of View's size centred on the local position. Left and
        /// bottom edges are exclusive, right and top inclusive. At (0,0) with size 100×40, (50,20)
        /// hits and (-50,0) misses.
        /// </summary>
        public bool IsNearly(Vector2 position)
        {
            Vector3 localPosition = transform.localPosition;
            var halfHeight = View.height * 0.5f;
            var halfWidth = View.width * 0.5f;
            var left = localPosition.x - halfWidth;
            var bottom = localPosition.y - halfHeight;
            var right = localPosition.x + halfWidth;
            var top = localPosition.y + halfHeight;

            return left < position.x && bottom < position.y && position.x <= right && position.y <= top;
        }

        public bool IsNearlyToTargetPosition(Vector2 position, Vector2 correctPosition)
        {
            // Baby mode doubles the allowed distance per axis. Bounds are strict: with target x
            // 100 and tolerance 50, x 149 passes and 150 fails.
            float tolerance = EntryPoint.Current.AppOptions.IsBabyMode ? 100 : 50;

            if (position.x > correctPosition.x - tolerance && position.x < correctPosition.x + tolerance &&
                position.y > correctPosition.y - tolerance && position.y < correctPosition.y + tolerance)
            {
                return true;
            }

            return false;
          
        }

        /// <summary>
        /// Clamps so the piece, treated as centred, stays fully inside the screen in local units.
        /// Screen width 1024, scaleCoeff 1 and width 100 limit x to ±462.
        /// </summary>
        public void MoveTo(Vector2 newPosition, float scaleCoeff)
        {
            var globalDimensions = Stretch.ScreenSize / scaleCoeff;

            var calcPosition = newPosition;
            var scaledWidth = (globalDimensions.x - View.width) / 2;
            var scaledHeight = (globalDimensions.y - View.height) / 2;

            if (calcPosition.x < -scaledWidth)
                calcPosition.x = -scaledWidth;

            if (calcPosition.y < -scaledHeight)
                calcPosition.y = -scaledHeight;

            if (calcPosition.x > scaledWidth)
                calcPosition.x = scaledWidth;

            if (calcPosition.y > scaledHeight)
                calcPosition.y = scaledHeight;

            transform.localPosition = calcPosition;
        }

        public void SnapOnTargetPosition()
        {
            transform.localPosition = TargetPosition;
            IsSnapped = true;
            // Depth 5 draws the snapped piece above widgets with lower depth, such as the letter
            // texture at depth 1.
            View.depth = 5;
        }
    }
}
