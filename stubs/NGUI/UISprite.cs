// Replacement of the NGUI toolkit: a widget drawing one frame of an atlas.
using NGUI.Scripts.Internal;

namespace NGUI.Scripts.UI
{
    public class UISprite : UIWidget
    {
        public UIAtlas atlas { get; set; }

        public string spriteName { get; set; }

        internal override string Shows
        {
            get { return string.IsNullOrEmpty(spriteName) ? "" : "sprite " + spriteName; }
        }
    }
}
