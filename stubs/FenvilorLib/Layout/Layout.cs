// Replacement of the maker's framework: layout. Stretch gives the screen size in pixels; a
// Scaler scales its object so that the layout (DesignSize units) fits the screen.
using System;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Layout
{
    public static class Stretch
    {
        public static Vector2 ScreenSize
        {
            get { return new Vector2(Screen.width, Screen.height); }
        }
    }
}

namespace Assets.FenvilorLib.Unity3D.NGUI.Layout
{
    public class Scaler : MonoBehaviour
    {
        public Vector2 DesignSize = new Vector2(2048, 1536);

        private void Update()
        {
            var scale = Math.Min(Screen.width / DesignSize.x, Screen.height / DesignSize.y);
            transform.localScale = new Vector3(scale, scale, 1);
        }
    }
}
