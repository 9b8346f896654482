using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Application;
using NGUI.Scripts.UI;

namespace letters.Scripts
{
    public static class Utilities
    {
        /// <summary>
        /// Stops and removes the storyboards without raising Completed; nulls are skipped.
        /// </summary>
        public static void DestroyAnimations(params Storyboard[] storyboards)
        {
            foreach (var storyboard in storyboards)
            {
                if (storyboard != null)
                {
                    storyboard.IsDestroyOnStop = true;
                    storyboard.Stop();
                }
            }
        }

        /// <summary>
        /// Releases the widgets' textures and keeps the widgets.
        /// </summary>
        public static void DestroyTextures(params UITexture[] textures)
        {
            foreach (var texture in textures)
            {
                if (texture != null && texture.mainTexture != null)
                {
                    EntryPointBase.ResourcesLoader.Unload(texture.mainTexture);
                    texture.mainTexture = null;
                }
            }
        }
    }
}
