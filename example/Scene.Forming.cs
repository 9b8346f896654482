// The Forming page of the scene: the cat, the pointer reporter and scaler, the Next/Prev and
// play-letter buttons, the containers of the bubbles and of the letter's pieces, the progress bar,
// the hand hints (inactive until they play), its tasks manager and its Modulario exercise.
using Assets.FenvilorLib.Unity3D.HandHint.Drag;
using Assets.FenvilorLib.Unity3D.HandHint.Tap;
using Assets.FenvilorLib.Unity3D.NGUI.Input;
using Assets.FenvilorLib.Unity3D.NGUI.Layout;
using Assets.FenvilorLib.Unity3D.NGUI.ProgressTools;
using Assets.FenvilorLib.Unity3D.Pages;
using letters.Scripts.Pages;
using letters.Scripts.TasksManagers;
using letters.Spine.Unity;
using NGUI.Scripts.UI;
using UnityEngine;

namespace example
{
    public static partial class Scene
    {
        static partial void BuildFormingPage(FormingPage page)
        {
            var go = page.gameObject;
            page.Cat = Child<SkeletonAnimation>(go, "FormingCat", -750, -450);
            page.PointerManipulationReporter = Child<PointerManipulationReporter>(go, "FormingPointer");
            page.Scaler = Child<Scaler>(go, "FormingScaler");
            page.ContainerBubbles = Child(go, "FormingBubbles");
            // Pieces and the letter are placed in this container's units, centred on the screen.
            page.ContainerParts = Child(go, "FormingParts");
            page.NextButton = Widget<UISprite>(go, "NextButton", 850, -600, 200, 200, 40)
                .gameObject.AddComponent<UIButtonSimpleBase>();
            page.PrevButton = Widget<UISprite>(go, "PrevButton", -850, -600, 200, 200, 40)
                .gameObject.AddComponent<UIButtonSimpleBase>();
            page.PlayLetterButton = Widget<UISprite>(go, "PlayLetterButton", 600, -550, 200, 200, 40)
                .gameObject.AddComponent<UIButtonSimpleBase>();
            page.ProgressBar = Child<ProgressBar>(go, "FormingProgressBar", 0, 650);
            page.DragHint = Widget<UISprite>(go, "DragHint", 0, 0, 100, 100, 60).gameObject.AddComponent<DragHandHint>();
            page.DragHint.gameObject.SetActive(false);
            page.TapHint = Widget<UISprite>(go, "TapHint", 0, 0, 100, 100, 60).gameObject.AddComponent<TapHandHint>();
            page.TapHint.gameObject.SetActive(false);

            page.LettersGameTasksManager = Manager<FormingTasksManager>();
            Manager<ModularioFormingTasksManager>("ModularioForming").Letter = LettersPair.Ff;
        }
    }
}
