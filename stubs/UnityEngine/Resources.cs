// Stand-in for the Unity engine: Resources giving blank placeholders (the art is missing), and the asset types.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureWrapMode
    {
        Repeat,
        Clamp
    }

    public class Texture : Object
    {
        public int width { get; protected set; } = 256;
        public int height { get; protected set; } = 256;
        /// <summary>
        /// Clamp is the default here; a new Unity texture defaults to Repeat.
        /// </summary>
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Clamp;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Font : Object
    {
    }

    public class Material : Object
    {
    }

    public static partial class Resources
    {
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        // A prefab (an asset that supplies any component asked of it), a blank texture, a silent 1 s clip, ...
        public static Object Load(string path, Type type)
        {
            bool fromPrefab = type == typeof(Object) || typeof(Component).IsAssignableFrom(type);
            Type kind = fromPrefab ? typeof(GameObject) : typeof(Texture).IsAssignableFrom(type) ? typeof(Texture) : type;
            string key = kind.FullName + "|" + path;
            // Any path gives an asset here, created on first load; Unity's Resources.Load gives
            // null when nothing exists at the path.
            if (!_cache.TryGetValue(key, out var asset) || asset == null)
            {
                asset = _cache[key] = Create(path, kind);
            }
            return asset is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : asset;
        }

        private static Object Create(string path, Type kind)
        {
            string last = path.Substring(path.LastIndexOf('/') + 1);
            if (kind == typeof(GameObject))
            {
                var go = StandIn.Engine.Prefab(last);
                go.AutoComponents = true;
                return go;
            }
            if (kind == typeof(AudioClip))
            {
                return new AudioClip { name = path };
            }
            if (kind == typeof(Texture))
            {
                return new Texture2D(256, 256) { name = last };
            }
            if (typeof(ScriptableObject).IsAssignableFrom(kind))
            {
                return ScriptableObject.CreateInstance(kind);
            }
            var asset = (Object)Activator.CreateInstance(kind, true);
            asset.name = last;
            return asset;
        }

        public static Object GetBuiltinResource(Type type, string path)
        {
            return Load(path, type);
        }

        public static void UnloadAsset(Object asset)
        {
            foreach (var pair in new List<KeyValuePair<string, Object>>(_cache))
            {
                if (ReferenceEquals(pair.Value, asset))
                {
                    _cache.Remove(pair.Key);
                }
            }
        }

        public static void UnloadUnusedAssets()
        {
            _cache.Clear();
        }

        internal static void Clear()
        {
            _cache.Clear();
        }
    }
}
