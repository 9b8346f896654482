// Replacement of the NGUI toolkit: keeps a widget drawn in front of another (draw order only).
using NGUI.Scripts.Internal;
using UnityEngine;

namespace NGUI.Scripts
{
    public class UISortBehavior : MonoBehaviour
    {
        public UIWidget WidgetInFrontOfMe;
    }
}
