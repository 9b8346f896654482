/*
 * Swaps a UITexture between a normal and a pressed image as the button is pressed, loading both
 * images on enable and unloading them on disable.
 */
namespace letters.Scripts
{
	using Assets.FenvilorLib.Unity3D.Application;
	using Assets.FenvilorLib.Unity3D.FirstLaunch;
	using NGUI.Scripts.UI;
	using UnityEngine;

	public class ChangeTextureButtons : MonoBehaviour
	{
		public string PathNormal;

		public string PathPressed;

		public UITexture TextureObj;
		private Texture _textureNormal;
		private Texture _texturePressed;

		protected virtual void OnEnable()
		{
			// Without TextureObj nothing is loaded, and an empty PathPressed skips loading the
			// pressed image.
			if (TextureObj != null)
			{
				_textureNormal = EntryPointBase.ResourcesLoader.Load<Texture>(PathNormal);
				if (!string.IsNullOrEmpty(PathPressed))
				{
					_texturePressed = EntryPointBase.ResourcesLoader.Load<Texture>(PathPressed);
				}
				TextureObj.mainTexture = _textureNormal;
			}
		}

		protected virtual void OnDisable()
		{
			if (TextureObj != null)
			{
				// The widget's reference is dropped before both textures are unloaded.
				TextureObj.mainTexture = null;
			}
			EntryPointBase.ResourcesLoader.Unload(_textureNormal);
			EntryPointBase.ResourcesLoader.Unload(_texturePressed);
		}

		protected virtual void OnPress(bool isPressed)
		{
			if (TextureObj != null)
			{
				TextureObj.mainTexture = isPressed ? _texturePressed : _textureNormal;
			}
		}
	}
}
