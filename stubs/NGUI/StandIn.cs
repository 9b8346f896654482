// Replacement of the NGUI toolkit, host side: taps and swipes on objects (the touch messages NGUI
// would send) and a text renderer listing the widgets on screen.
using System.Collections.Generic;
using System.Linq;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.StandIn;

namespace NGUI.StandIn
{
    public static class Touch
    {
        // Like a finger, a touch does not reach an inactive object or one whose collider is
        // switched off (the game blocks input that way); false then.
        public static bool Tap(GameObject go)
        {
            if (!Reaches(go)) return false;
            UICamera.currentTouch.pos = ScreenPosition(go);
            go.SendMessage("OnPress", true);
            go.SendMessage("OnPress", false);
            go.SendMessage("OnClick");
            return true;
        }

        // A drag of dx screen pixels in 5 moves, one per frame.
        public static bool Swipe(GameObject go, float dx)
        {
            if (!Reaches(go)) return false;
            const int moves = 5;
            var pos = ScreenPosition(go);
            UICamera.currentTouch.pos = pos;
            go.SendMessage("OnPress", true);
            for (var i = 0; i < moves; i++)
            {
                Engine.Step();
                var delta = new Vector2(dx / moves, 0);
                pos += delta;
                UICamera.currentTouch.pos = pos;
                go.SendMessage("OnDrag", delta);
            }
            Engine.Step();
            go.SendMessage("OnPress", false);
            return true;
        }

        private static bool Reaches(GameObject go)
        {
            var collider = go.GetComponent<Collider>();
            return go.activeInHierarchy && (collider == null || collider.enabled);
        }

        // Screen pixels from the bottom left; world units are pixels from the centre.
        private static Vector2 ScreenPosition(GameObject go)
        {
            var p = go.transform.position;
            return new Vector2(p.x + Screen.width / 2f, p.y + Screen.height / 2f);
        }
    }

    public static class Renderer
    {
        // One line per visible widget (under root if given), sorted by depth.
        public static List<string> List(GameObject root = null)
        {
            UIWidget.All.RemoveAll(w => w == null);
            return UIWidget.All
                .Where(w => w.enabled && w.gameObject.activeInHierarchy && w.alpha > 0
                            && Under(w.transform, root))
                .OrderBy(w => w.depth)
                .Select(Line)
                .ToList();
        }

        private static bool Under(Transform t, GameObject root)
        {
            if (root == null) return true;
            for (; t != null; t = t.parent)
            {
                if (t == root.transform) return true;
            }
            return false;
        }

        // At its screen position, in pixels from the bottom left as the host's drag takes them.
        private static string Line(UIWidget w)
        {
            var p = w.transform.position + new Vector3(Screen.width / 2f, Screen.height / 2f);
            return string.Format("{0} ({1}, {2}) depth {3} {4}", w.name, Mathf.RoundToInt(p.x),
                Mathf.RoundToInt(p.y), w.depth, w.Shows).TrimEnd();
        }
    }
}
