// Replacement of the NGUI toolkit: adding a prefab instance under a parent.
using UnityEngine;

namespace NGUI.Scripts.Internal
{
    public static class NGUITools
    {
        public static GameObject AddChild(GameObject parent, GameObject prefab)
        {
            var go = Object.Instantiate(prefab);
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            return go;
        }
    }
}
