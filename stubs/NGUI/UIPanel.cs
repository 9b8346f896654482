// Replacement of the NGUI toolkit: a panel (the widgets under it are drawn together).
using NGUI.Scripts.Internal;
using UnityEngine;

namespace NGUI.Scripts.UI
{
    public class UIPanel : MonoBehaviour
    {
        public UIDrawCall.Clipping clipping;

        public void SetDirty()
        {
        }
    }
}
