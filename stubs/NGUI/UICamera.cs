// Replacement of the NGUI toolkit: the current touch, set by the touch stand-in (NGUI.StandIn.Touch).
using UnityEngine;

namespace NGUI.Scripts.UI
{
    public class UICamera : MonoBehaviour
    {
        public class MouseOrTouch
        {
            public Vector2 pos;
        }

        public static MouseOrTouch currentTouch = new MouseOrTouch();
    }
}
