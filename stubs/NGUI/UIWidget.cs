// Replacement of the NGUI toolkit: the base widget (size, depth, colour, alpha); every widget is
// remembered so that the renderer stand-in can list them.
using System.Collections.Generic;
using UnityEngine;

namespace NGUI.Scripts.Internal
{
    public class UIWidget : MonoBehaviour
    {
        internal static readonly List<UIWidget> All = new List<UIWidget>();

        private Color _color = Color.white;

        public UIWidget()
        {
            All.Add(this);
        }

        public virtual int width { get; set; } = 100;

        public virtual int height { get; set; } = 100;

        public int depth { get; set; }

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        public float alpha
        {
            get { return _color.a; }
            set { _color.a = value; }
        }

        // What the renderer stand-in prints after the name: text, sprite or texture.
        internal virtual string Shows
        {
            get { return ""; }
        }
    }
}
