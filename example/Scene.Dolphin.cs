// The Dolphin activity's part of the scene: the dolphin over the water, five balls on the rack
// (tap Ball1..Ball5), the ball's flight steps, and the activity's tasks managers.
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.HandHint.Tap;
using Assets.FenvilorLib.Unity3D.NGUI.ProgressTools;
using letters.Scripts.Pages;
using letters.Scripts.Pages.Dolphin;
using letters.Scripts.TasksManagers;
using letters.Spine.Unity;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;
using BallElements = letters.Scripts.Pages.Dolphin.BallController.BallElements;

namespace example
{
    public static partial class Scene
    {
        /// <summary>
        /// Fills the Dolphin page's fields with objects built under its game object, then creates
        /// one tasks manager for the standalone game and three named Modulario managers, each given
        /// its own letters or digits.
        /// </summary>
        static partial void BuildDolphinPage(DolphinPage page)
        {
            var go = page.gameObject;
            // The background and the dock both span the full 2048 width; depths 0 and 1 keep them
            // under the rack, balls and hint that are built after them.
            page.TextureBg = Widget<UITexture>(go, "DolphinBackground", 0, 0, 2048, 1536, 0);
            page.TextureDock = Widget<UITexture>(go, "DolphinDock", 0, -500, 2048, 540, 1);

            page.Dolphin = Child<DolphinController>(go, "Dolphin", 0, 100);
            // The skeleton and the water are children of the Dolphin object, so moving that object
            // carries both; the water sits 150 below the skeleton.
            page.Dolphin.Dolphin = Child<SkeletonAnimation>(page.Dolphin.gameObject, "DolphinSkeleton");
            page.Dolphin.Water = Child<SkeletonAnimation>(page.Dolphin.gameObject, "DolphinWater", 0, -150);
            // The ball's carry point is a plain child 250 above the skeleton's origin, so it
            // follows the skeleton wherever the skeleton moves.
            page.Dolphin.BallBoneTransform = Child(page.Dolphin.Dolphin.gameObject, "DolphinNose", 0, 250).transform;

            var rack = Child<RackAnimation>(go, "Rack", 0, -450);
            // The reflection and the rear water, at depth 2, lie under the balls (depths 3 to 5).
            // The front water, at 6, is drawn over the balls, level with each ball's own splash.
            rack.Reflection = Widget<UISprite>(rack.gameObject, "RackReflection", 0, -100, 1600, 100, 2);
            rack.Behind = Widget<UISprite>(rack.gameObject, "RackWaterBehind", 0, -50, 1600, 150, 2);
            rack.Front = Widget<UISprite>(rack.gameObject, "RackWaterFront", 0, -150, 1600, 150, 6);

            // The ball flies up out of the water and onto the dolphin's nose (from the third step
            // on it rides the nose); a wrong one hops and falls back (end Y is 20 over the landing).
            page.BallController = Child<BallController>(go, "Balls", 0, -450);
            // The correct flight has three steps. The ball goes up to 320 ending at angle 180,
            // then on to 620 turning from 180 to 360, then holds at 620. The durations add up to
            // 1400.
            page.BallController.BallPositions = new List<BallElements>
            {
                new BallElements { EndPosition = new Vector3(0, 320), EndAngle = 180, Duration = 400, Up = true, WaterAnimation = true, SoundEffect = "Acts/Dolphin/Effects/ball_throw" },
                new BallElements { EndPosition = new Vector3(0, 620), StartAngle = 180, EndAngle = 360, Duration = 400 },
                new BallElements { EndPosition = new Vector3(0, 620), Duration = 600 }
            };
            // The wrong flight goes up to 170 tilted to 20, then back down to 20 starting from
            // that tilt, for a total duration of 600.
            page.BallController.BallPositionsIncorrect = new List<BallElements>
            {
                new BallElements { EndPosition = new Vector3(0, 170), EndAngle = 20, Duration = 300, Up = true, WaterAnimation = true },
                new BallElements { EndPosition = new Vector3(0, 20), StartAngle = 20, Duration = 300 }
            };
            page.BallController.Balls = new List<Ball>();
            for (var i = 1; i <= 5; i++)
            {
                // (i - 3) * 300 places Ball1 to Ball5 at -600, -300, 0, 300 and 600, which puts
                // Ball3 in the centre.
                var ball = Widget<UIWidget>(page.BallController.gameObject, "Ball" + i, (i - 3) * 300, 0, 200, 200, 3)
                    .gameObject.AddComponent<Ball>();
                // The collider matches the 200 by 200 widget, so a tap anywhere on the ball hits
                // it.
                ball.gameObject.AddComponent<BoxCollider>().size = new Vector3(200, 200, 1);
                var shadow = Widget<UISprite>(ball.gameObject, "Ball" + i + "Shadow", 0, -80, 180, 60, 3);
                shadow.spriteName = "ball_shadow";
                ball.Shadow = shadow.gameObject;
                // Shift holds the sprite and the splash but not the shadow. The letter sits under
                // the rotating sprite, so it turns with the ball while the shadow stays in place.
                ball.ObjShift = Child(ball.gameObject, "Ball" + i + "Shift");
                var sprite = Widget<UISprite>(ball.ObjShift, "Ball" + i + "Sprite", 0, 0, 180, 180, 4);
                sprite.spriteName = "ball";
                ball.ObjRotate = sprite.gameObject;
                ball.Label = Widget<UILabel>(ball.ObjRotate, "Ball" + i + "Letter", 0, 0, 100, 100, 5);
                ball.Water = Widget<UISprite>(ball.ObjShift, "Ball" + i + "Water", 0, -60, 240, 100, 6);
                ball.Water.gameObject.SetActive(false);
                page.BallController.Balls.Add(ball);
            }

            page.ProgressBar = Child<ProgressBar>(go, "DolphinProgress", 0, 680);
            // The tap hint, at depth 30 over the whole page, is built inactive like the other
            // hints in the scene.
            page.TapHint = Widget<UISprite>(go, "DolphinTapHint", 0, 0, 150, 150, 30).gameObject.AddComponent<TapHandHint>();
            page.TapHint.gameObject.SetActive(false);

            page.LettersGameTasksManager = Manager<DolphinTaskManager>();
            var dolphin = Manager<ModularioDolphinTaskManager>("ModularioDolphin");
            // This manager gets a RoundsCount of 2 and a single pool of three correct and two
            // wrong answers. The next two managers get a list of tasks instead.
            dolphin.RoundsCount = 2;
            dolphin.CorrectAnswers = new List<string> { "S", "s", "T" };
            dolphin.IncorrectAnswers = new List<string> { "R", "u" };
            Manager<ModularioDolphinLetters2TaskManager>("ModularioDolphinLetters2").Tasks = new List<DolphinTasks>
            {
                DolphinTask(new[] { "M", "m", "o" }, new[] { "p", "N" }),
                DolphinTask(new[] { "G", "g", "h" }, new[] { "k", "J" })
            };
            Manager<ModularioDolphinNumbersTaskManager>("ModularioDolphinNumbers").Tasks = new List<DolphinTasks>
            {
                DolphinTask(new[] { "1", "2", "3" }, new[] { "7", "9" }),
                DolphinTask(new[] { "4", "5", "6" }, new[] { "8", "0" })
            };
        }

        private static DolphinTasks DolphinTask(string[] correct, string[] incorrect)
        {
            // Copies both arrays into new lists, so each task owns lists that no other task
            // shares.
            return new DolphinTasks { CorrectAnswers = new List<string>(correct), IncorrectAnswers = new List<string>(incorrect) };
        }
    }
}
