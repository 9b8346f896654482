// Replacement of the maker's framework: the list of assets the loading screen loads in the Bytes
// load type: Paths[i] is loaded into Textures[i].
using System;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Application;
using NGUI.Scripts.UI;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Pages.NGUI.ResourcesLoader
{
    public class ResourcesLoaderSettingsNGUI : MonoBehaviour
    {
        public List<UITexture> Textures = new List<UITexture>();
        public List<string> Paths = new List<string>();

        private readonly List<KeyValuePair<UITexture, string>> _items = new List<KeyValuePair<UITexture, string>>();

        // Pairs the listed components with their paths.
        public void InitComponentsWithoutReflection()
        {
            _items.Clear();
            for (var i = 0; i < Math.Min(Textures.Count, Paths.Count); i++)
            {
                _items.Add(new KeyValuePair<UITexture, string>(Textures[i], Paths[i]));
            }
        }

        public void LoadAssets()
        {
            foreach (var item in _items)
            {
                item.Key.mainTexture = EntryPointBase.ResourcesLoader.Load<Texture>(item.Value);
            }
        }
    }
}
