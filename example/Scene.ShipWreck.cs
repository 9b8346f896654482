// The ShipWreck page: four coins in the dark wreck (upper half), the flashlight that lights them
// (a 200x200 handle; a coin within 330 of it on both axes is lit), the trunk at the bottom (a coin
// released below y = -250 is dropped into it) with the row of coins found above it, and the sea
// animals and bubbles. Positions are world units (screen pixels - (1024, 768)). To play: drag the
// flashlight 250 below a coin, then drag the coin into the trunk; a touch on a coin while a hand
// hint plays only stops the hint.
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.HandHint.Drag;
using Assets.FenvilorLib.Unity3D.NGUI.Input;
using Assets.FenvilorLib.Unity3D.NGUI.Layout;
using Assets.FenvilorLib.Unity3D.NGUI.ProgressTools;
using letters.Scripts;
using letters.Scripts.Pages;
using letters.Scripts.Pages.ShipWreck;
using letters.Scripts.TasksManagers;
using NGUI.Scripts.UI;
using UnityEngine;

namespace example
{
    public static partial class Scene
    {
        static partial void BuildShipWreckPage(ShipWreckPage page)
        {
            var go = page.gameObject;
            page.LettersGameTasksManager = Manager<ShipWreckTasksManager>();
            page.PointerManipulationReporter = go.AddComponent<PointerManipulationReporter>();
            page.Scaler = Child<Scaler>(go, "Scaler");
            var field = page.Scaler.gameObject;
            page.ContainerBubble = Child(field, "ContainerBubble");

            var animals = Child<AnimalsAnimation>(field, "Animals");
            animals.Crab = Widget<UISprite>(animals.gameObject, "Crab", 400, -600, 150, 100).transform;
            animals.Seahorse = Widget<UISprite>(animals.gameObject, "Seahorse", -900, 0, 80, 150).transform;
            animals.Turtle = Widget<UISprite>(animals.gameObject, "Turtle", -1200, 100, 150, 100).transform;
            animals.Jellyfishes = new List<Transform>
            {
                Widget<UISprite>(animals.gameObject, "Jellyfish1", -500, -900, 100, 150).transform,
                Widget<UISprite>(animals.gameObject, "Jellyfish2", 500, -900, 100, 150).transform
            };
            animals.Fishes = new List<Fish>();
            for (var i = 1; i <= 5; i++)
            {
                animals.Fishes.Add(Widget<UISprite>(animals.gameObject, "Fish" + i, -1200, 0, 120, 80).gameObject.AddComponent<Fish>());
            }

            page.EnableCoinsPositions = new List<Transform>();
            page.BottomCoinsPositions = new List<Transform>();
            page.Coins = new List<Coin>();
            float[] startX = { -700, -250, 250, 700 };
            float[] startY = { 400, 450, 400, 450 };
            for (var i = 0; i < 4; i++)
            {
                page.EnableCoinsPositions.Add(Child(field, "CoinPlace" + (i + 1), startX[i], startY[i]).transform);
                // A found coin sits 470 below its bottom position: in the row above the trunk.
                page.BottomCoinsPositions.Add(Child(field, "CoinSlot" + (i + 1), -375 + 250 * i, 140).transform);
                var coin = Child<Coin>(field, "Coin" + (i + 1));
                coin.View = coin.gameObject.AddComponent<UISprite>();
                coin.View.width = coin.View.height = 150;
                page.Coins.Add(coin);
            }

            var trunk = Child<TrunkController>(field, "Trunk", 0, -450);
            trunk.Trunk = trunk.transform;
            trunk.TrunkSprite = trunk.gameObject.AddComponent<UISprite>();
            trunk.TrunkSprite.width = 500;
            trunk.TrunkSprite.height = 300;
            trunk.TrunkSprite.depth = 12;
            page.TrunkController = trunk;

            var flash = Child<FlashController>(field, "FlashController");
            flash.PointerManipulationReporter = page.PointerManipulationReporter;
            flash.View = Widget<UITexture>(flash.gameObject, "Flashlight", 0, 0, 200, 200, 16);
            flash.FlashLight = flash.View.gameObject;
            page.FlashController = flash;

            page.HintController = Child<HintController>(field, "HintController");
            page.HintController.DragHint = Widget<UISprite>(page.HintController.gameObject, "HandHint", 0, 0, 100, 100, 30)
                .gameObject.AddComponent<DragHandHint>();
            page.HintController.DragHint.gameObject.SetActive(false);
            page.ProgressBar = Child<ProgressBar>(go, "ProgressBar", 0, 680);

            var modularioShipWreck = Manager<ModularioShipWreckTasksManager>("ModularioShipWreck");
            modularioShipWreck.Tasks = new List<ShipWreckTask> { ShipWreckAnswers("f", "i", "s", "h"), ShipWreckAnswers("b", "o", "a", "t") };
            var modularioNumbers = Manager<ModularioShipWreckNumbersTasksManager>("ModularioShipWreckNumbers");
            modularioNumbers.Tasks = new List<ShipWreckTask> { ShipWreckAnswers("1", "2", "3", "4"), ShipWreckAnswers("5", "6", "7", "8") };
            Manager<ModularioShipWreckNumbersNewTasksManager>("ModularioShipWreckNumbersNew").Task = ShipWreckAnswers("2", "4", "6", "8");
            var lettersNew = Manager<ModularioShipWreckLettersNewTasksManager>("ModularioShipWreckLettersNew");
            lettersNew.Task = ShipWreckAnswers("w", "a", "v", "e");
            lettersNew.SoundType = SoundType.letterSounds;
        }

        private static ShipWreckTask ShipWreckAnswers(params string[] answers)
        {
            return new ShipWreckTask { Letters = new List<string>(answers) };
        }
    }
}
