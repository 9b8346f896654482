// The Naming activity's part of the scene: the preloader (submarine dive), the activity panel with
// the letters, the handle, the fishes, bubbles and progress bar, and its tasks managers.
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.NGUI.ProgressTools;
using letters.Scripts.Pages;
using letters.Scripts.Pages.Naming;
using letters.Scripts.TasksManagers;
using NGUI.Scripts.UI;
using UnityEngine;

namespace example
{
    public static partial class Scene
    {
        /// <summary>
        /// Creates the Naming page's preloader and activity panel under the page's object, both
        /// inactive at first, and fills the page's and its controllers' fields from them. The tasks
        /// managers are made first.
        /// </summary>
        static partial void BuildNamingPage(NamingPage page)
        {
            var go = page.gameObject;
            page.LettersGameTasksManager = Manager<NamingTasksManager>();
            var modulario = Manager<ModularioNamingTasksManager>("ModularioNaming");
            // The Modulario exercise covers three letter pairs.
            modulario.Letters = new List<LettersPair> { LettersPair.Mm, LettersPair.Oo, LettersPair.Tt };

            var preloader = Child<NamingPreloader>(go, "NamingPreloader");
            page.NamingPreloader = preloader;
            var panel = Child(preloader.gameObject, "PreloaderPanel");
            // The preloader panel starts inactive. Its background, water, submarine and home
            // button all sit inside it, so none of them is active in the hierarchy until the panel
            // is turned on.
            panel.SetActive(false);
            preloader.PreloaderPanel = panel;
            preloader.Background = Widget<UITexture>(panel, "PreloaderBackground", 0, 0, 2048, 1536);
            preloader.Water = Widget<UITexture>(panel, "PreloaderWater", 0, -400, 2048, 700, 13);
            preloader.Boat = Widget<UITexture>(panel, "Submarine", 1500, 0, 500, 300, 14);
            preloader.CatEyes = Widget<UISprite>(preloader.Boat.gameObject, "CatEyes", 0, 50, 100, 40, 15);
            // A linear curve from (0,0) to (1,1): at half the time, the value is also half.
            preloader.SubmarineCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
            page.PreloaderHomeButton = Widget<UISprite>(panel, "PreloaderHomeButton", -900, 650, 150, 150, 20).gameObject;
            page.PreloaderHomeButton.GetComponent<UISprite>().spriteName = "home_button";

            var activity = Child(go, "ActivityPanel");
            // The activity panel starts inactive too, which hides the fishes, letters, handle and
            // progress bar with it.
            activity.SetActive(false);
            page.ActivityPanel = activity;
            page.BackgroundContainer = Child(activity, "BackgroundContainer");
            page.Underwater = Widget<UITexture>(page.BackgroundContainer, "Underwater", 0, 0, 2048, 1536, 0);
            page.BubbleContainer = Child(activity, "BubbleContainer");

            var fishes = Child<FishController>(activity, "FishController");
            page.FishController = fishes;
            // The fish position point sits 1200 right and 300 up inside the fish controller.
            fishes.FishPosition = Child(fishes.gameObject, "FishPosition", 1200, 300).transform;
            fishes.Fishes = new List<GameObject>
            {
                Widget<UISprite>(fishes.gameObject, "SwimmingFish", 0, 0, 300, 200, 2).gameObject
            };

            page.LetterFishController = Child<LetterFishController>(activity, "LetterFishController", 0, -300);
            page.LetterFishController.FishLayer = Widget<UITexture>(page.LetterFishController.gameObject, "FishLayer", 0, 0, 600, 400, 3);

            var letters = Child<LettersController>(activity, "LettersController", 0, 200);
            letters.BigLetter = Widget<UILabel>(letters.gameObject, "BigLetter", -300, 0, 400, 400, 5);
            letters.SmallLetter = Widget<UILabel>(letters.gameObject, "SmallLetter", 300, 0, 300, 300, 5);
            // Each letter label gets a button on its own object, so a tap on BigLetter or
            // SmallLetter reaches that label's button.
            letters.BigLetterButton = letters.BigLetter.gameObject.AddComponent<UIButtonSimple>();
            letters.SmallLetterButton = letters.SmallLetter.gameObject.AddComponent<UIButtonSimple>();
            page.LettersController = letters;

            var handleSprite = Widget<UISprite>(activity, "Handle", 700, -500, 150, 300, 6);
            handleSprite.spriteName = "handle";
            var handle = handleSprite.gameObject.AddComponent<HandleController>();
            // The handle's collider matches its 150 by 300 sprite.
            handle.BoxCollider = handle.gameObject.AddComponent<BoxCollider>();
            handle.BoxCollider.size = new Vector3(150, 300, 1);
            handle.GhostObject = Child(handle.gameObject, "GhostHandle").transform;
            // The ghost handle starts hidden; its texture has the handle's size, one depth above
            // it.
            handle.GhostObject.gameObject.SetActive(false);
            handle.GhostTexture = Widget<UITexture>(handle.GhostObject.gameObject, "GhostHandleTexture", 0, 0, 150, 300, 7);
            page.HandleController = handle;

            // The bar sits under the activity panel, so it stays hidden until that panel is turned
            // on.
            page.ProgressBar = Child<ProgressBar>(activity, "ProgressBar", 0, 650);
        }
    }
}
