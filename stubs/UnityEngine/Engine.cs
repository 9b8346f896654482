// Stand-in for the Unity engine: the host-facing clock, input, printing and the message dispatch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        internal static readonly List<GameObject> AllObjects = new List<GameObject>();
        internal static readonly List<Coroutine> Routines = new List<Coroutine>();
        internal static GameObject Pending;
        internal static bool InFrame;
        internal static int Frame;
        private static readonly List<Object> _toDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        // Where Print writes; tests replace it to capture the lines.
        public static Action<string> Output = Console.WriteLine;

        // Exceptions thrown by game code in messages and coroutines (Unity logs them and goes on).
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static void Print(string line)
        {
            Output(string.Format(CultureInfo.InvariantCulture, "[{0,7:0.00}] {1}", Time.time, line));
        }

        // Every live object of the scene, active or not (placeholder prefabs are not in the scene).
        public static List<GameObject> Objects => AllObjects.FindAll(go => !go.transform.root.gameObject.IsAsset);

        public static GameObject Find(string name) => Objects.Find(go => go.name == name);

        // A prefab: an object outside the scene (no messages, no frames) whose clones are active.
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name, false) { IsAsset = true };
            go.SetActiveQuiet(true);
            AllObjects.Remove(go);
            return go;
        }

        public static void SetMouse(Vector2 screenPosition, bool held)
        {
            Input.Mouse = screenPosition;
            if (held && !Input.Held)
            {
                Input.PressPending = true;
            }
            else if (!held && Input.Held)
            {
                Input.ReleasePending = true;
            }
            Input.Held = held;
        }

        public static void ReleaseMouse()
        {
            SetMouse(Input.Mouse, false);
        }

        public static void PressKey(KeyCode key)
        {
            Input.PendingKeys.Add(key);
        }

        // Forgets the whole scene (no messages), the assets and the input; time 0; PlayerPrefs re-read.
        public static void Reset()
        {
            foreach (var go in AllObjects.ToArray())
            {
                go.MarkDestroyed();
            }
            AllObjects.Clear();
            Routines.Clear();
            _toDestroy.Clear();
            Exceptions.Clear();
            Resources.Clear();
            Triggers.Clear();
            Input.Clear();
            Time.time = Time.deltaTime = 0;
            Frame = 0;
            InFrame = false;
            PlayerPrefs.Reload();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 30 - 1e-3);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        // One frame: input, Start, triggers, Update, coroutines, end of frame, deferred Destroy.
        public static void Step(float dt = 1f / 30)
        {
            // Only Start and Update are sent each frame; Unity also sends FixedUpdate and
            // LateUpdate, which this loop never calls.
            Frame++;
            // Time moves by exactly dt, 1/30 s by default, so Run(1) steps ceil(29.999) = 30
            // frames; Unity's deltaTime follows the real frame time instead.
            Time.deltaTime = dt;
            Time.time += dt;
            InFrame = true;
            try
            {
                Input.BeginFrame();
                ForEachLive(mb => { if (!mb._started) { mb._started = true; Call(mb, "Start"); } });
                Triggers.Check();
                ForEachLive(mb =>
                {
                    if (!mb._started)
                    {
                        mb._started = true;
                        Call(mb, "Start");
                    }
                    if (mb.isActiveAndEnabled)
                    {
                        Call(mb, "Update");
                    }
                });
                foreach (var co in Routines.ToArray())
                {
                    if (co.Ready)
                    {
                        co.Advance();
                    }
                }
                foreach (var co in Routines.ToArray())
                {
                    if (!co.Done && co.AtEndOfFrame)
                    {
                        co.Advance();
                    }
                }
                Routines.RemoveAll(co => co.Done);
                while (_toDestroy.Count > 0)
                {
                    var obj = _toDestroy[0];
                    _toDestroy.RemoveAt(0);
                    Object.DestroyImmediate(obj);
                }
            }
            finally
            {
                InFrame = false;
            }
        }

        private static void ForEachLive(Action<MonoBehaviour> action)
        {
            foreach (var go in AllObjects.ToArray())
            {
                foreach (var c in go.ComponentsRaw.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.isActiveAndEnabled && mb._awoken)
                    {
                        action(mb);
                    }
                }
            }
        }

        internal static void DestroyLater(Object obj)
        {
            if (!_toDestroy.Contains(obj))
            {
                _toDestroy.Add(obj);
            }
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            var lines = e.ToString().Split('\n');
            Print("exception: " + lines[0].Trim() + (lines.Length > 1 ? " " + lines[1].Trim() : ""));
        }

        // Calls a message by name on the object, whatever its access (the most derived declaration);
        // one argument is passed when the method takes one. An IEnumerator result runs as a coroutine.
        internal static void Call(object target, string name, object arg = null)
        {
            var type = target.GetType();
            if (!_methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                {
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                        {
                            method = m;
                            break;
                        }
                    }
                }
                _methods[(type, name)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                var args = method.GetParameters().Length == 1 ? new[] { arg } : null;
                var result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (result is IEnumerator routine && target is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                Report(e);
            }
        }
    }
}
