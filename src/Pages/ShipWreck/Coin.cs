/*
 * A draggable letter coin. It keeps its start and target positions, hit-tests points against its
 * sprite bounds and clamps drags so the sprite stays on screen. It snaps into its target and
 * raises or lowers its sprite depth while held. Blink flashes the depth as a hint, and Up cancels
 * a running blink.
 */
using System.Collections;
using NGUI.Scripts.UI;
using UnityEngine;

namespace letters.Scripts.Pages.ShipWreck
{
    public class Coin : MonoBehaviour
    {
        public int DefaultDepth = 13;
        public int UpDepth = 19;

        public UISprite View;

        public bool ShowHint = true;

        public Vector2 StartPosition;
        public Vector2 TargetPosition;

        public string Letter;

        public bool IsSnapped;
        private bool _blinking;
        private int _bottomShift = 470;
        private int _blinkCount = 2;

        private void OnEnable()
        {
            // Each enable resets the depth to 14 and clears the snapped and hint state, so a
            // re-enabled coin starts fresh.
            DefaultDepth = 14;
            ShowHint = true;
            View.depth = DefaultDepth;

            IsSnapped = false;
        }

        public void SetTargetPosition(Vector2 position, bool needToShift = true)
        {
            // With the shift, (100, 200) becomes (100, -270).
            TargetPosition = new Vector2(position.x, needToShift ? position.y - _bottomShift : position.y);
        }

        public bool IsNearly(Vector2 position)
        {
            var coin = transform.localPosition;
            var heightOver2 = View.height*0.5f;
            var widthOver2 = View.width * 0.5f;
            var minX = coin.x - widthOver2;
            var minY = coin.y - heightOver2;
            var maxX = coin.x + widthOver2;
            var maxY = coin.y + heightOver2;

            // A half-open box: the left and bottom edges miss and the right and top edges hit. For
            // a sprite 100 wide at x = 0, x = 50 hits and x = -50 misses.
            return (minX < position.x
                    && minY < position.y
                    && position.x <= maxX
                    && position.y <= maxY);
        }

        public bool IsNearlyToTargetPosition(Vector2 position, Vector2 correctPosition)
        {
            // A strict square of 150 on each side: a point 149 off on both axes passes, and one
            // 150 off fails.
            int precision = 150;
            if (position.x > correctPosition.x - precision && position.x < correctPosition.x + precision
                &&
                position.y > correctPosition.y - precision && position.y < correctPosition.y + precision)
            {
                return true;
            }
            return false;
        }

        public void MoveTo(Vector2 newPosition, float scaleCoeff)
        {
            // The screen size divided by the scale is the screen in local units. Subtracting the
            // sprite size keeps the whole coin visible. For example, width 2048, scale 1 and
            // sprite width 200 confine x to [-924, 924].
            var screen = Assets.FenvilorLib.Unity3D.Layout.Stretch.ScreenSize/scaleCoeff;
            var position = newPosition;
            float leftX = (screen.x - View.width)*0.5f;
            float bottomY = (screen.y - View.height)*0.5f;

            if (position.x < -leftX)
            {
                position.x = -leftX;
            }

            if (position.y < -bottomY)
            {
                position.y = -bottomY;
            }

            if (position.x > leftX)
            {
                position.x = leftX;
            }

            if (position.y > bottomY)
            {
                position.y = bottomY;
            }

            transform.localPosition = position;
        }

        public void SnapOnTargetPosition()
        {
            transform.localPosition = TargetPosition;
            IsSnapped = true;
            ShowHint = false;
            // UpDepth - 1 (18 by default) draws a snapped coin above resting coins but below a
            // held one.
            View.depth = UpDepth - 1;
        }

        public void Up()
        {
            // Stops the blink coroutine so it cannot drop the depth back to DefaultDepth while the
            // coin is held.
            if (_blinking)
            {
                _blinking = false;
                this.StopAllCoroutines();
            }

            View.depth = UpDepth;
        }

        public void Down()
        {
            View.depth = DefaultDepth;
        }

        public void Blink()
        {
            // No blink while the coin is held or hints are off; snapping turns hints off.
            if (!ShowHint || View.depth == UpDepth)
            {
                return;
            }

            StartCoroutine(PlayBlinkAnimation());
        }

        private IEnumerator PlayBlinkAnimation()
        {
            _blinking = true;
            int blinkCount = _blinkCount;
            // With _blinkCount 2 the blink gives two 0.3 s up and 0.3 s down cycles, 1.2 s in all.
            while (blinkCount > 0)
            {
                yield return new WaitForSeconds(0.3f);
                View.depth = UpDepth;
                yield return new WaitForSeconds(0.3f);
                View.depth = DefaultDepth;
                blinkCount--;
            }
            _blinking = false;
        }

    }
}
