// Replacement of the NGUI toolkit: a text widget; plain metrics: each character is 0.6 of the
// font size wide and the line is one font size high.
using NGUI.Scripts.Internal;
using UnityEngine;

namespace NGUI.Scripts.UI
{
    public class UILabel : UIWidget
    {
        public enum Effect
        {
            None,
            Shadow,
            Outline
        }

        private string _text = "";
        private const int FontSize = 100;
        public Font ambigiousFont;
        public Effect effectStyle;
        public Vector2 effectDistance;
        public Color effectColor;

        public string text
        {
            get { return _text; }
            set { _text = value ?? ""; }
        }

        public override int width
        {
            get { return Mathf.RoundToInt(_text.Length * FontSize * 0.6f); }
            set { }
        }

        public override int height
        {
            get { return FontSize; }
            set { }
        }

        internal override string Shows
        {
            // The feedback colours of the game (a found or a wrong letter) are named.
            get { return "\"" + _text + "\"" + (color == Color.green ? " green" : color == Color.red ? " red" : ""); }
        }
    }
}
