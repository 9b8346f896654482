// Stand-in for the Unity engine: GameObject, Component, Behaviour and MonoBehaviour with Unity's messages.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> ComponentsRaw = new List<Component>();
        internal bool IsAsset;
        internal bool AutoComponents;
        private bool _activeSelf = true;
        private bool _dying;
        private readonly Transform _transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            _activeSelf = active;
            _transform = (Transform)AttachComponent(typeof(Transform));
            Engine.AllObjects.Add(this);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Always the default Scene value here; Unity returns the scene the object was loaded or
        /// created in.
        /// </summary>
        public Scene scene => default(Scene);
        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy =>
            !Destroyed && _activeSelf && (_transform.parent == null ? !IsAsset : _transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf != value)
            {
                ChangeActive(() => _activeSelf = value);
            }
        }

        internal void SetActiveQuiet(bool value)
        {
            _activeSelf = value;
        }

        // Runs a change of the hierarchy and then the Awake/OnEnable/OnDisable it causes, Unity's way.
        internal void ChangeActive(Action change)
        {
            var all = new List<GameObject>();
            Collect(all, true);
            var was = all.ConvertAll(g => g.activeInHierarchy);
            change();
            for (int i = 0; i < all.Count; i++)
            {
                if (was[i] && !all[i].activeInHierarchy)
                {
                    all[i].Deactivated();
                }
            }
            for (int i = 0; i < all.Count; i++)
            {
                if (!was[i] && all[i].activeInHierarchy)
                {
                    all[i].Activated();
                }
            }
        }

        private void Activated()
        {
            foreach (var c in ComponentsRaw.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.Destroyed && activeInHierarchy)
                {
                    Wake(mb);
                }
            }
        }

        private void Deactivated()
        {
            foreach (var c in ComponentsRaw.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    mb.SetLive(false);
                    mb.StopAllCoroutines();
                }
            }
        }

        private void Wake(MonoBehaviour mb)
        {
            if (!mb._awoken)
            {
                mb._awoken = true;
                Engine.Call(mb, "Awake");
            }
            if (mb.enabled && !mb.Destroyed && activeInHierarchy)
            {
                mb.SetLive(true);
            }
        }

        internal void Collect(List<GameObject> list, bool includeInactive)
        {
            if (!includeInactive && !_activeSelf)
            {
                return;
            }
            list.Add(this);
            foreach (var child in _transform.Children.ToArray())
            {
                child.gameObject.Collect(list, includeInactive);
            }
        }

        internal Component AttachComponent(Type type)
        {
            Engine.Pending = this;
            var c = (Component)Activator.CreateInstance(type, true);
            Engine.Pending = null;
            c.GameObjectRaw = this;
            ComponentsRaw.Add(c);
            return c;
        }

        public Component AddComponent(Type componentType)
        {
            var c = AttachComponent(componentType);
            if (c is MonoBehaviour mb && activeInHierarchy)
            {
                Wake(mb);
            }
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in ComponentsRaw)
            {
                if (!c.Destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            // A placeholder prefab supplies any component asked of it.
            if (AutoComponents && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                // Unity's GetComponent returns null for a missing component and never adds one.
                return AddComponent(type);
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in ComponentsRaw)
            {
                if (!c.Destroyed && c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var objects = new List<GameObject>();
            Collect(objects, includeInactive);
            var list = new List<T>();
            foreach (var go in objects)
            {
                list.AddRange(go.GetComponents<T>());
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T GetComponentInParent<T>()
        {
            // Inactive objects on the way up are searched too; Unity's GetComponentInParent
            // without includeInactive returns only components on active objects.
            for (var t = _transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponents<T>();
                if (c.Length > 0)
                {
                    return c[0];
                }
            }
            return default(T);
        }

        // Calls the named method on every MonoBehaviour of the object, whatever its access; a missing method is ignored.
        public void SendMessage(string methodName, object value = null)
        {
            // Inactive objects get the message too; Unity's SendMessage sends nothing to an
            // inactive object and by default logs an error when no component has the method.
            foreach (var c in ComponentsRaw.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.Destroyed)
                {
                    Engine.Call(mb, methodName, value);
                }
            }
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb && mb._awoken)
            {
                mb.SetLive(false);
                mb.StopAllCoroutines();
                Engine.Call(mb, "OnDestroy");
            }
            c.Destroyed = true;
            ComponentsRaw.Remove(c);
        }

        internal void DestroyNow()
        {
            if (_dying || Destroyed)
            {
                return;
            }
            var all = new List<GameObject>();
            Collect(all, true);
            foreach (var go in all)
            {
                go._dying = true;
            }
            var was = all.ConvertAll(g => g.activeInHierarchy);
            for (int i = 0; i < all.Count; i++)
            {
                if (was[i])
                {
                    all[i].Deactivated();
                }
            }
            foreach (var go in all)
            {
                foreach (var c in go.ComponentsRaw.ToArray())
                {
                    if (c is MonoBehaviour mb && mb._awoken)
                    {
                        Engine.Call(mb, "OnDestroy");
                    }
                }
            }
            _transform.DetachFromParent();
            foreach (var go in all)
            {
                go.MarkDestroyed();
            }
        }

        internal void MarkDestroyed()
        {
            Destroyed = true;
            foreach (var c in ComponentsRaw)
            {
                c.Destroyed = true;
                (c as MonoBehaviour)?.StopAllCoroutines();
            }
            Engine.AllObjects.Remove(this);
        }
    }

    public partial class Component : Object
    {
        internal GameObject GameObjectRaw;

        protected Component()
        {
            GameObjectRaw = Engine.Pending;
        }

        public GameObject gameObject => GameObjectRaw;
        public Transform transform => GameObjectRaw?.transform;

        public Component GetComponent(Type type)
        {
            return GameObjectRaw.GetComponent(type);
        }

        public T GetComponent<T>()
        {
            return GameObjectRaw.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return GameObjectRaw.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GameObjectRaw.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return GameObjectRaw.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return GameObjectRaw.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            GameObjectRaw.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (this is MonoBehaviour mb && mb._awoken && !Destroyed && gameObject.activeInHierarchy)
                {
                    mb.SetLive(value);
                }
            }
        }

        public bool isActiveAndEnabled => _enabled && !Destroyed && gameObject.activeInHierarchy;
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;
        internal readonly List<Coroutine> _routines = new List<Coroutine>();
        private bool _live;

        // OnEnable / OnDisable, each only when the state changes.
        internal void SetLive(bool live)
        {
            if (_live != live)
            {
                _live = live;
                Engine.Call(this, live ? "OnEnable" : "OnDisable");
            }
        }

        // Runs the routine up to its first yield now; Unity refuses (and logs) on an inactive object.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (Destroyed || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            _routines.Add(co);
            Engine.Routines.Add(co);
            co.Advance();
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in _routines.ToArray())
            {
                if (co.Routine == routine)
                {
                    co.Finish();
                }
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.Owner == this)
            {
                routine.Finish();
            }
        }

        public void StopAllCoroutines()
        {
            foreach (var co in _routines.ToArray())
            {
                co.Finish();
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal bool Done;
        internal int LastFrame;
        internal float WakeTime = -1;
        internal bool AtEndOfFrame;
        internal Coroutine Awaited;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
        }

        internal bool Ready =>
            !Done && !AtEndOfFrame && LastFrame != Engine.Frame &&
            (Awaited != null ? Awaited.Done : Time.time + 1e-4f >= WakeTime);

        internal void Advance()
        {
            LastFrame = Engine.Frame;
            AtEndOfFrame = false;
            Awaited = null;
            WakeTime = -1;
            bool more;
            try
            {
                more = Routine.MoveNext();
            }
            catch (Exception e)
            {
                Engine.Report(e);
                more = false;
            }
            if (!more)
            {
                Finish();
                return;
            }
            object current = Routine.Current;
            if (current is WaitForSeconds w)
            {
                WakeTime = Time.time + w.Seconds;
            }
            else if (current is WaitForEndOfFrame)
            {
                AtEndOfFrame = true;
            }
            else if (current is Coroutine c)
            {
                Awaited = c;
            }
            else if (current is IEnumerator nested)
            {
                Awaited = Owner.StartCoroutine(nested);
            }
        }

        internal void Finish()
        {
            Done = true;
            Owner._routines.Remove(this);
        }
    }
}
