// Replacement of the NGUI toolkit: a widget drawing one frame of an atlas.
using NGUI.Scripts.Internal;

namespace NGUI.Scripts.UI
{
    public class UISprite : UIWidget
    {
        private UIAtlas _atlas;
        private string _spriteName;

        public UIAtlas atlas
        {
            get { return _atlas; }
            set { _atlas = value; }
        }

        public string spriteName
        {
            get { return _spriteName; }
            set { _spriteName = value; }
        }

        internal override string Shows
        {
            get { return string.IsNullOrEmpty(_spriteName) ? "" : "sprite " + _spriteName; }
        }
    }
}
