// Stand-in for the Unity engine: Object (fake null after Destroy, Instantiate) and ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public partial class Object
    {
        private string _name;
        internal bool Destroyed;

        // A component's name is its object's name.
        public string name
        {
            get { return this is Component c && c.GameObjectRaw is GameObject go ? go.name : _name; }
            set
            {
                if (this is Component c && c.GameObjectRaw is GameObject go)
                {
                    go.name = value;
                }
                else
                {
                    _name = value;
                }
            }
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override string ToString()
        {
            // Uses the short type name; Unity writes the full name with its namespace, as in
            // "(UnityEngine.GameObject)".
            return name + " (" + GetType().Name + ")";
        }

        // Unity defers Destroy to the end of the frame; outside a frame (scene building, tests) it is immediate.
        public static void Destroy(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            if (Engine.InFrame)
            {
                Engine.DestroyLater(obj);
            }
            else
            {
                DestroyImmediate(obj);
            }
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.DestroyNow();
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.GameObjectRaw.RemoveComponent(c);
            }
            else if (!(obj is Component))
            {
                obj.Destroyed = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            // The instance is named after its type here; Unity leaves a new instance's name empty.
            so.name = type.Name;
            Engine.Call(so, "Awake");
            Engine.Call(so, "OnEnable");
            return so;
        }
    }

    // Clones a GameObject hierarchy with its components' fields, re-pointing references inside it.
    internal static class Cloner
    {
        public static Object Clone(Object original, Transform parent)
        {
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, null);
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component src && !(src is Transform))
                {
                    CopyFields(src, pair.Value, map);
                }
            }
            if (parent != null)
            {
                root.transform.SetParent(parent, false);
            }
            root.SetActive(source.activeSelf);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false) { AutoComponents = source.AutoComponents };
            map[source] = copy;
            map[source.transform] = copy.transform;
            var t = copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            foreach (var c in source.ComponentsRaw)
            {
                if (!(c is Transform))
                {
                    map[c] = copy.AttachComponent(c.GetType());
                }
            }
            foreach (Transform child in source.transform)
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.SetParent(t, false);
                cc.SetActiveQuiet(child.gameObject.activeSelf);
            }
            return copy;
        }

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type type = src.GetType(); type != typeof(Object); type = type.BaseType)
            {
                if (type == typeof(Component) || type == typeof(MonoBehaviour))
                {
                    continue;
                }
                // Copies every instance field, public or private, serialized or not, except
                // delegates, and nested class objects are shared by reference; Unity's Instantiate
                // copies only serialized fields and gives the clone its own copies of serializable
                // nested objects.
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(dst, Remap(f.GetValue(src), map));
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (map == null || value == null)
            {
                return value;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out var m) ? m : value;
            }
            if (value is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++)
                {
                    copy.SetValue(Remap(a.GetValue(i), map), i);
                }
                return copy;
            }
            var vt = value.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(vt);
                foreach (var item in (IList)value)
                {
                    list.Add(Remap(item, map));
                }
                return list;
            }
            return value;
        }
    }
}
