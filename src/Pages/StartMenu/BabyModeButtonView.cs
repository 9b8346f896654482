/*
 * Shows the baby-mode button as on or off, loading a normal and a pressed texture and swapping
 * between them while the button is held.
 */
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Pages;
using NGUI.Scripts.UI;
using UnityEngine;

namespace letters.Scripts.Pages.StartMenu
{
    public class BabyModeButtonView : MonoBehaviour
    {
        public UIButtonSimpleBase Button;
        public Animation Animation;
        public UITexture Texture;

        private Texture _textureNormal;
        private Texture _texturePressed;
        private string _pathNormal;
        private string _pathPressed;
        private const string BabyModeButtonPath = "Images/BabyMode/";

        void OnDisable()
        {
            // Restores the button's scale when disabled, so it does not reappear at a changed
            // size.
            Button.transform.localScale = Vector3.one;
        }

        public void SetButtonView(bool enable)
        {
            var path = enable ? "on" : "off";
            _pathNormal = "Images/BabyMode/button_" + path + "_1";
            _pathPressed = "Images/BabyMode/button_" + path + "_2";

            _textureNormal = EntryPointBase.ResourcesLoader.Load<Texture>(_pathNormal);
            _texturePressed = EntryPointBase.ResourcesLoader.Load<Texture>(_pathPressed);
            Texture.mainTexture = _textureNormal;
        }

        /// <summary>
        /// NGUI sends OnPress with true on press and false on release; SetButtonView must have run
        /// first, or both textures are unset.
        /// </summary>
        protected virtual void OnPress(bool isPressed)
        {
            Texture.mainTexture = isPressed ? _texturePressed : _textureNormal;
        }
    }
}
