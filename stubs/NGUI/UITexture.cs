// Replacement of the NGUI toolkit: a widget drawing a texture.
using NGUI.Scripts.Internal;
using UnityEngine;

namespace NGUI.Scripts.UI
{
    public class UITexture : UIWidget
    {
        private Texture _texture;
        private Rect _uvRect = new Rect(0, 0, 1, 1);

        public Texture mainTexture
        {
            get { return _texture; }
            set { _texture = value; }
        }

        public Rect uvRect
        {
            get { return _uvRect; }
            set { _uvRect = value; }
        }

        internal override string Shows
        {
            get { return _texture != null ? "texture " + _texture.name : ""; }
        }
    }
}
