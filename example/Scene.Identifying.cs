// The Identifying page of the scene: the word's containers (zoom, swimming element, diver and
// letters), the shell prefab, the letter template the code clones, the bar and the hand hint.
using Assets.FenvilorLib.Unity3D.HandHint.Tap;
using Assets.FenvilorLib.Unity3D.NGUI.ProgressTools;
using Assets.FenvilorLib.Unity3D.Pages;
using letters.Scripts.Pages;
using letters.Scripts.Pages.Identifying;
using letters.Scripts.TasksManagers;
using letters.Spine.Unity;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.StandIn;

namespace example
{
    public static partial class Scene
    {
        static partial void BuildIdentifyingPage(IdentifyingPage page)
        {
            var go = page.gameObject;
            page.Background = Widget<UITexture>(go, "Background", 0, 0, 2048, 1536, 0);
            page.ContainerBubble = Child(go, "ContainerBubble");
            page.ProgressBar = Child<ProgressBar>(go, "ProgressBar", 0, 650);
            page.TapHint = Widget<UISprite>(go, "TapHint", 0, 0, 120, 120, 20).gameObject.AddComponent<TapHandHint>();
            page.TapHint.GetComponent<UISprite>().spriteName = "hand";
            page.TapHint.gameObject.SetActive(false);

            var animations = Child<IdentifyingAnimations>(go, "Animations");
            animations.ContainerZoom = Child(animations.gameObject, "ContainerZoom");
            animations.ContainerElement = Child(animations.ContainerZoom, "ContainerElement");
            animations.ContainerCat = Child(animations.ContainerElement, "ContainerCat");
            animations.Cat = Child<SkeletonAnimation>(animations.ContainerCat, "Cat");
            animations.ContainerLetters = Child(animations.ContainerElement, "ContainerLetters");
            animations.ContainerLetters.AddComponent<NumberedLetters>();
            animations.CutShellPrefab = Engine.Prefab("CutShell").AddComponent<UITexture>();
            animations.CutShellPrefab.depth = 1;
            page.Animations = animations;

            // The template the code clones for each letter of a word; its own label stays hidden.
            page.Letter = Widget<UILabel>(go, "Letter", 0, 0, 60, 100, 5);
            page.Letter.enabled = false;
            page.Letter.gameObject.AddComponent<BoxCollider>();
            page.Letter.gameObject.AddComponent<UIButtonSimpleBase>();
            page.Letter.gameObject.AddComponent<Letter>();

            page.LettersGameTasksManager = Manager<IdentifyingTaskManager>();
            Manager<ModularioIdentifyingTaskManager>("ModularioIdentifying").Letter = 'b';
        }
    }

    // Names the cloned letters of the word Letter1, Letter2... in word order, so that a player can
    // tap each one by name.
    public class NumberedLetters : MonoBehaviour
    {
        private void Update()
        {
            for (var i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).name = "Letter" + (i + 1);
            }
        }
    }
}
