/*
 * Prepares the sea preloader scene: Init plays the sea sound, parks the boat at x 1600 and loads
 * the sea background at depth 15 and size 2048 by 1536. Destroy releases that texture.
 */
using Assets.FenvilorLib.Unity3D.Application;
using NGUI.Scripts.UI;
using UnityEngine;

namespace letters.Scripts.Pages.Recognizing
{
    public class RecognizingPreloader : MonoBehaviour
    {
        public UITexture Background;
        public Transform Boat;

        public void Init()
        {
            ((Application) EntryPointBase.Current).AppMediaPlayer.PlaySeaSound();
            Boat.localPosition = new Vector3(1600, Boat.localPosition.y, 0);
            InitTexture(Background, "Images/BG/sea", depth: 15);
        }

        public void Destroy()
        {
            Utilities.DestroyTextures(Background);
            // Cleared so the widget no longer points at the released texture.
            Background.mainTexture = null;
        }

        private void InitTexture(UITexture texture, string texturePath, int depth = -10,
            int width = 2048, int height = 1536)
        {
            texture.mainTexture = EntryPointBase.ResourcesLoader.Load<Texture>(texturePath);
            texture.depth = depth;
            texture.width = width;
            texture.height = height;
        }
    }
}
