// Replacement of the maker's framework: the resources loader, over UnityEngine.Resources. Paths
// have no extension; a missing asset loads as null.
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Application
{
    public class ResourcesLoaderBase
    {
        public T Load<T>(string path) where T : UnityEngine.Object
        {
            return Resources.Load<T>(path);
        }

        public void Unload(UnityEngine.Object asset)
        {
            if (asset != null)
            {
                Resources.UnloadAsset(asset);
            }
        }
    }
}
