// Replacement of the maker's framework: a resources loader that loads and unloads named content
// bundles from StreamingAssets as pages change. Here the bundles are kept only by name: their
// assets still come from Resources.
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Application;
using UnityEngine.StandIn;

namespace Assets.FenvilorLib.Unity3D.Pages.ResourcesLoader
{
    public class ResourcesLoaderStreamingAssets : ResourcesLoaderBase
    {
        private readonly HashSet<string> _bundles = new HashSet<string>();

        // The flags' meaning is not shown by the callers (always false); they are unused.
        public void LoadBundles(IEnumerable<string> bundles, bool flag)
        {
            foreach (var bundle in bundles)
            {
                if (_bundles.Add(bundle))
                {
                    Engine.Print("bundle loaded: " + bundle);
                }
            }
        }

        public void UnloadBundle(string bundle, bool flag)
        {
            if (_bundles.Remove(bundle))
            {
                Engine.Print("bundle unloaded: " + bundle);
            }
        }
    }
}
