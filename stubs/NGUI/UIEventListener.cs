// Replacement of the NGUI toolkit: a component that forwards the touch messages of its object
// to delegates.
using UnityEngine;

namespace NGUI.Scripts.Internal
{
    public class UIEventListener : MonoBehaviour
    {
        public delegate void BoolDelegate(GameObject go, bool state);

        public BoolDelegate onPress;

        public static UIEventListener Get(GameObject go)
        {
            var listener = go.GetComponent<UIEventListener>();
            return listener != null ? listener : go.AddComponent<UIEventListener>();
        }

        private void OnPress(bool isPressed)
        {
            if (onPress != null) onPress(gameObject, isPressed);
        }
    }
}
