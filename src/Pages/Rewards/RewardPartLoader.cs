/*
 * Loads the texture at PathTexture into the sibling UITexture each time the object is enabled and
 * unloads it when disabled.
 */
using Assets.FenvilorLib.Unity3D.Application;
using NGUI.Scripts.UI;
using UnityEngine;

namespace letters.Scripts.Pages.Rewards
{
    public class RewardPartLoader : MonoBehaviour
    {
        #region InspectorFields
        public string PathTexture;
        #endregion

        #region Fields

        private UITexture _texture;

        #endregion

        #region Methods

        /// <summary>
        /// Awake runs before the first OnEnable, so the UITexture is cached before any load.
        /// </summary>
        private void Awake()
        {
            _texture = gameObject.GetComponent<UITexture>();
        }

        private void OnEnable()
        {
            Texture texture = EntryPointBase.ResourcesLoader.Load<Texture>(PathTexture);
            _texture.mainTexture = texture;
        }

        private void OnDisable()
        {
            if (_texture != null)
            {
                EntryPointBase.ResourcesLoader.Unload(_texture.mainTexture);
            }
        }

        #endregion
    }
}
