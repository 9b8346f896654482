// The Recognizing page: the preloader's sea and boat, the fish that swim across with letters, the
// hook (its collider catches the fish it touches), the catch button, the prize fish of a round,
// and the activity's tasks managers (standalone and the two exercises).
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.HandHint.Tap;
using Assets.FenvilorLib.Unity3D.NGUI.ProgressTools;
using Assets.FenvilorLib.Unity3D.Pages;
using letters.Scripts;
using letters.Scripts.Pages;
using letters.Scripts.Pages.Recognizing;
using letters.Scripts.TasksManagers;
using letters.Spine.Unity;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace example
{
    public static partial class Scene
    {
        /// <summary>
        /// Builds the Recognizing page: the background, a full-screen game field, the preloader and
        /// the boat shift, then an inactive Act object holding the whole game, and last the
        /// standalone manager and the two Modulario managers.
        /// </summary>
        static partial void BuildRecognizingPage(RecognizingPage page)
        {
            var go = page.gameObject;
            page.Background = Widget<UITexture>(go, "Background", 0, 0, 2048, 1536, 0);
            // The game field is a full-screen widget at depth 1, one above the background, and it
            // carries a button component.
            page.GameField = Widget<UIWidget>(go, "GameField", 0, 0, 2048, 1536, 1).gameObject
                .AddComponent<UIButtonSimpleBase>();

            page.Preloader = Child<RecognizingPreloader>(go, "Preloader");
            page.Preloader.Background = Widget<UITexture>(page.Preloader.gameObject, "Sea", 0, 0, 2048, 1536, 15);
            var boat = Widget<UISprite>(page.Preloader.gameObject, "Boat", 0, 300, 600, 400, 16);
            boat.spriteName = "boat";
            page.Preloader.Boat = boat.transform;
            page.BoatShift = Child<BoatShift>(go, "BoatShift");

            // The game: fish swim right to left under the water line, the hook goes up and down at x 0.
            var act = Child(go, "Act");
            // Everything under Act, including the hook, the fish, the catch button and the hint,
            // stays inactive until Act is turned on.
            act.SetActive(false);
            page.Act = act;
            page.ContainerBubble = Child(act, "ContainerBubble");
            // A y of 1536 is twice the screen's half height of 768, so the hook starts far above
            // the top edge.
            var hook = Widget<UISprite>(act, "Hook", 0, 1536, 200, 100, 7);
            hook.spriteName = "hook";
            page.Hook = hook.gameObject;
            page.Hook.AddComponent<BoxCollider>().size = new Vector3(200, 100, 1);
            page.FishesFactory = Child<FishesFactory>(act, "Fishes");
            // The factory gets the same collider that was just added to the hook, fetched back by
            // its type.
            page.FishesFactory.HookCollider = page.Hook.GetComponent<BoxCollider>();
            page.FishesFactory.Fishes = new List<Fish>();
            for (var i = 1; i <= 6; i++)
            {
                // An x of 2048 is twice the half width of 1024, so each fish starts inactive and
                // well off the right edge.
                var body = Widget<UITexture>(page.FishesFactory.gameObject, "Fish" + i, 2048, 0, 240, 120, 5);
                body.gameObject.AddComponent<BoxCollider>().size = new Vector3(240, 120, 1);
                var fish = body.gameObject.AddComponent<Fish>();
                fish.Label = Widget<UILabel>(body.gameObject, "FishLabel" + i, 0, 0, 100, 100, 6);
                fish.Skeleton = Child<SkeletonAnimation>(body.gameObject, "FishSkeleton" + i);
                body.gameObject.SetActive(false);
                page.FishesFactory.Fishes.Add(fish);
            }
            // FishBg is the first fish's own texture, not a separate widget.
            page.FishesFactory.FishBg = page.FishesFactory.Fishes[0].GetComponent<UITexture>();

            // The catch button, bottom right; the asked letter, the prize fish and the progress, top left.
            page.ContainerButtonCatch = Child(act, "ContainerButtonCatch");
            // At (800, -550) the catch button sits bottom right. At depth 20, it is drawn over the
            // hook (7) and the fish (5).
            var catchButton = Widget<UISprite>(page.ContainerButtonCatch, "CatchButton", 800, -550, 250, 250, 20);
            catchButton.spriteName = "catch_button";
            page.CatchButton = catchButton.gameObject.AddComponent<UIButtonSimpleBase>();
            page.ContainerStatistic = Child(act, "ContainerStatistic");
            page.LabelName = Widget<UILabel>(page.ContainerStatistic, "LabelName", 200, 0, 100, 100, 20);
            for (var i = 0; i < 3; i++)
            {
                // The prize fish go at x 350, 500 and 650, to the right of the asked letter's
                // label at 200.
                page.FishesPrize.Add(Widget<UITexture>(page.ContainerStatistic, "PrizeFish" + (i + 1), 350 + i * 150, 0, 120, 70, 20));
            }
            // The bar is inside the statistics container at (500, -150), so it moves together with
            // the asked letter and the prize fish.
            page.ProgressBar = Child<ProgressBar>(page.ContainerStatistic, "ProgressBar", 500, -150);
            var hand = Widget<UISprite>(act, "TapHint", 0, 0, 150, 150, 30);
            hand.spriteName = "hand";
            page.TapHint = hand.gameObject.AddComponent<TapHandHint>();
            page.TapHint.gameObject.SetActive(false);

            page.LettersGameTasksManager = Manager<RecognizingTaskManager>();
            var letters = Manager<ModularioRecognizingTaskManager>("ModularioRecognizing");
            // Each task pairs one right answer with two wrong ones, and there are three tasks per
            // exercise.
            letters.Tasks = new List<RecognizingTask>
            {
                new RecognizingTask { CorrectAnswer = "m", IncorrectAnswers = new List<string> { "n", "w" } },
                new RecognizingTask { CorrectAnswer = "b", IncorrectAnswers = new List<string> { "d", "p" } },
                new RecognizingTask { CorrectAnswer = "s", IncorrectAnswers = new List<string> { "z", "c" } }
            };
            var numbers = Manager<ModularioRecognizingNumbersTaskManager>("ModularioRecognizingNumbers");
            // The numbers exercise uses the same kind of task list with IsNumbers set; the letters
            // manager leaves it unset.
            numbers.IsNumbers = true;
            numbers.Tasks = new List<RecognizingTask>
            {
                new RecognizingTask { CorrectAnswer = "3", IncorrectAnswers = new List<string> { "5", "8" } },
                new RecognizingTask { CorrectAnswer = "7", IncorrectAnswers = new List<string> { "1", "4" } },
                new RecognizingTask { CorrectAnswer = "6", IncorrectAnswers = new List<string> { "9", "2" } }
            };
        }
    }
}
