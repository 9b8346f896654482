// Replacement of the maker's framework: extension methods on lists and game objects.
using System.Collections.Generic;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.StandardClassesExtended
{
    public static class ListExtensions
    {
        // Shuffles in place (Fisher-Yates on the engine's Random, so a test's seed repeats it).
        public static void Shuffle<T>(this IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                T item = list[i];
                list[i] = list[j];
                list[j] = item;
            }
        }

        // Removes and returns the last item.
        public static T Pop<T>(this List<T> list)
        {
            T item = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
            return item;
        }

        public static T GetRandomItem<T>(this IList<T> list)
        {
            return list[Random.Range(0, list.Count)];
        }
    }

    public static class GameObjectExtensions
    {
        // Instantiates the prefab under the parent, at its origin with unit scale; the flag is not used.
        public static GameObject AddChild(this GameObject parent, GameObject prefab, bool flag)
        {
            var child = Object.Instantiate(prefab, parent.transform);
            child.transform.localPosition = Vector3.zero;
            child.transform.localScale = Vector3.one;
            return child;
        }

        public static void RemoveAllChild(this GameObject go)
        {
            for (int i = go.transform.childCount - 1; i >= 0; i--)
            {
                Object.Destroy(go.transform.GetChild(i).gameObject);
            }
        }
    }
}
