/*
 * Loads the prefab named after a letter, adds it as a child, and shows it. Its sort order is tied
 * to FishLayer through UISortBehavior. HideFish sends the most recently created fish away.
 */
using Assets.FenvilorLib.Unity3D.Application;
using NGUI.Scripts;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace letters.Scripts.Pages.Naming
{
	public class LetterFishController : MonoBehaviour {

		#region Const

		private const string PrefabsPath = "Prefabs/Naming/LettersFish/";

		#endregion
		public UITexture FishLayer;

		private LetterFish _letterFish;

		public void InitFish(char letter, System.Action onFishShowed)
		{
		    // The path is built from the letter itself; for example, 'a' loads
		    // "Prefabs/Naming/LettersFish/a".
		    var fishPrefab =EntryPointBase.ResourcesLoader.Load<GameObject>(PrefabsPath+letter);
			var childFish = NGUITools.AddChild(gameObject, fishPrefab.gameObject);
			_letterFish = childFish.GetComponent<LetterFish>(); 
            _letterFish.GetComponent<UISortBehavior>().WidgetInFrontOfMe = FishLayer;
            _letterFish.Show(onFishShowed);
		}

		public void HideFish()
		{
			// Nothing has been created before InitFish, and Unity's equality also treats an
			// already destroyed fish as null.
			if (_letterFish==null) return;
			_letterFish.Hide();
		}
	}
}
