// Replacement of the NGUI toolkit: an atlas; the art is missing, so every name is a frame of a
// fixed placeholder size.
using UnityEngine;

namespace NGUI.Scripts.UI
{
    public class UIAtlas : MonoBehaviour
    {
        public UISpriteData GetSprite(string name)
        {
            return new UISpriteData { width = 200, height = 200 };
        }
    }

    public class UISpriteData
    {
        public int width;
        public int height;
    }
}
