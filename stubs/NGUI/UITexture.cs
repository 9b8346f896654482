// Replacement of the NGUI toolkit: a widget drawing a texture.
using NGUI.Scripts.Internal;
using UnityEngine;

namespace NGUI.Scripts.UI
{
    public class UITexture : UIWidget
    {
        public Texture mainTexture { get; set; }

        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);

        internal override string Shows
        {
            get { return mainTexture != null ? "texture " + mainTexture.name : ""; }
        }
    }
}
