/*
 * Image popup whose transform for the base popup's open and close animation is always null.
 */
namespace letters.Scripts
{
	using Assets.FenvilorLib.Unity3D.NGUI.Pages;
	using Assets.FenvilorLib.Unity3D.NGUI.Popup;
	using Assets.FenvilorLib.Unity3D.Popup;
	using NGUI.Scripts.UI;
	using UnityEngine;
	using Object = UnityEngine.Object;

	public class CustomImagePopup : SimpleImagePopUp
	{
		protected override Transform ObjectForOpenCloseAnimation
		{
			get
			{
				return null;
			}
		}
	}
}
