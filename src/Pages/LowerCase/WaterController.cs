/*
 * Scrolls the water texture continuously by moving its UV rectangle with time; at the default
 * speed the offset is -40 after 2 s.
 */
using NGUI.Scripts.UI;
using UnityEngine;

namespace letters.Scripts.Pages.LowerCase
{
    public class WaterController : MonoBehaviour
    {
        public float ScrollSpeed = 20.0f;
        public UITexture Texture;

        private void Update()
        {
            var offset = Time.time * -ScrollSpeed;
            Texture.uvRect = new Rect(offset, 0f, 1f, 1f);
        }
    }
}
