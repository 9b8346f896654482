// Replacement of the NGUI toolkit: the base widget (size, depth, colour, alpha); every widget is
// remembered so that the renderer stand-in can list them.
using System.Collections.Generic;
using UnityEngine;

namespace NGUI.Scripts.Internal
{
    public class UIWidget : MonoBehaviour
    {
        internal static readonly List<UIWidget> All = new List<UIWidget>();

        private int _width = 100;
        private int _height = 100;
        private int _depth;
        private Color _color = Color.white;

        public UIWidget()
        {
            All.Add(this);
        }

        public virtual int width
        {
            get { return _width; }
            set { _width = value; }
        }

        public virtual int height
        {
            get { return _height; }
            set { _height = value; }
        }

        public int depth
        {
            get { return _depth; }
            set { _depth = value; }
        }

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
