// Stand-in for the Unity engine: colliders, Physics2D.OverlapPoint, triggers and the camera (world = screen - centre).
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        // The world box on x/y: (min x, min y, max x, max y).
        internal bool Overlaps(BoxCollider other)
        {
            Rect a = WorldRect(), b = other.WorldRect();
            // Only x and y are compared, with no rotation; Unity's physics tests the rotated box
            // in three dimensions.
            return a.x <= b.width && b.x <= a.width && a.y <= b.height && b.y <= a.height;
        }

        internal Rect WorldRect()
        {
            Vector3 s = transform.lossyScale, p = transform.position + Vector3.Scale(center, s);
            float hx = Mathf.Abs(size.x * s.x) / 2, hy = Mathf.Abs(size.y * s.y) / 2;
            return new Rect(p.x - hx, p.y - hy, p.x + hx, p.y + hy);
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal bool Contains(Vector2 point)
        {
            Vector3 s = transform.lossyScale, p = transform.position + Vector3.Scale(offset, s);
            // Rotation is ignored here; Unity's Physics2D tests the point against the rotated box.
            return Mathf.Abs(point.x - p.x) <= Mathf.Abs(size.x * s.x) / 2 && Mathf.Abs(point.y - p.y) <= Mathf.Abs(size.y * s.y) / 2;
        }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point)
        {
            foreach (var go in Engine.AllObjects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (var c in go.GetComponents<BoxCollider2D>())
                {
                    if (c.enabled && c.Contains(point))
                    {
                        return c;
                    }
                }
            }
            return null;
        }
    }

    // OnTriggerEnter on both objects when two enabled BoxColliders of active objects start to overlap.
    internal static class Triggers
    {
        private static HashSet<(BoxCollider, BoxCollider)> _touching = new HashSet<(BoxCollider, BoxCollider)>();

        internal static void Check()
        {
            var boxes = new List<BoxCollider>();
            foreach (var go in Engine.AllObjects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (var c in go.GetComponents<BoxCollider>())
                    {
                        if (c.enabled)
                        {
                            boxes.Add(c);
                        }
                    }
                }
            }
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    // Any two overlapping boxes count here; Unity sends OnTriggerEnter only when
                    // one collider is a trigger and a Rigidbody is involved.
                    if (a.gameObject != b.gameObject && a.Overlaps(b))
                    {
                        now.Add((a, b));
                    }
                }
            }
            var previous = _touching;
            _touching = now;
            foreach (var (a, b) in now)
            {
                if (!previous.Contains((a, b)) && a.enabled && b.enabled)
                {
                    a.gameObject.SendMessage("OnTriggerEnter", b);
                    b.gameObject.SendMessage("OnTriggerEnter", a);
                }
            }
        }

        internal static void Clear()
        {
            _touching.Clear();
        }
    }

    public class Camera : Behaviour
    {
        private static Camera _main;

        // The first camera of the scene; made (object "Main Camera") when there is none.
        public static Camera main
        {
            get
            {
                if (_main == null || !_main.gameObject.activeInHierarchy)
                {
                    _main = null;
                    foreach (var go in Engine.AllObjects)
                    {
                        if (_main == null && go.activeInHierarchy)
                        {
                            _main = go.GetComponent<Camera>();
                        }
                    }
                    if (_main == null)
                    {
                        // Unity's Camera.main looks for a camera tagged MainCamera and gives null
                        // when none exists, never creating one.
                        _main = new GameObject("Main Camera").AddComponent<Camera>();
                    }
                }
                return _main;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x - Screen.width / 2, position.y - Screen.height / 2, 0);
        }
    }
}
