// The LowerCase page of the scene: a raft with five letter spots at the bottom left, five logs
// spawned on the right, the cat on the bank, the scrolling water, and its tasks managers.
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.HandHint.Drag;
using Assets.FenvilorLib.Unity3D.NGUI.Input;
using Assets.FenvilorLib.Unity3D.NGUI.ProgressTools;
using letters.Scripts.Pages;
using letters.Scripts.Pages.LowerCase;
using letters.Scripts.TasksManagers;
using letters.Spine.Unity;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.StandIn;

namespace example
{
    public static partial class Scene
    {
        static partial void BuildLowerCasePage(LowerCasePage page)
        {
            var go = page.gameObject;
            page.LettersGameTasksManager = Manager<LowerCaseTaskManager>();
            Manager<ModularioLowerCaseTaskManager>("ModularioLowerCase").Letters = new List<char> { 'd', 'e', 'f' };

            Child<WaterController>(go, "Water").Texture = Widget<UITexture>(go, "WaterTexture", 0, -400, 2048, 700, -30);
            page.PointerManipulationReporter = Child<PointerManipulationReporter>(go, "PointerManipulationReporter");
            page.Panel = go.GetComponent<UIPanel>();
            page.ProgressBar = Child<ProgressBar>(go, "ProgressBar", 0, 650);
            page.DragHint = Widget<UISprite>(go, "DragHint", 0, 0, 150, 150, 40).gameObject.AddComponent<DragHandHint>();
            page.DragHint.gameObject.SetActive(false);

            // The raft moves; the logs' container rides on it, at the world origin while the raft
            // waits at its start point (-352, -235), so spots and spawn points read as world points.
            page.RaftAnimation = Child<RaftAnimation>(go, "RaftAnimation");
            page.RaftAnimation.Container = Child(go, "RaftContainer", -352, -235);
            page.ContainerParts = Child(page.RaftAnimation.Container, "ContainerParts", 352, 235).transform;
            Widget<UISprite>(page.ContainerParts.gameObject, "Raft", -520, -250, 760, 160, -26);
            page.Cat = Child<LowerCaseCat>(page.RaftAnimation.Container, "Cat");
            page.Cat.Cat = page.Cat.gameObject.AddComponent<SkeletonAnimation>();

            // Each spot shows its letter above and below it (none in baby mode): a log dropped
            // within 80 of the spot's centre, between the two, is fixed there.
            page.RaftController = Child<RaftController>(go, "RaftController");
            page.RaftController.TopLettersSprites = new UISprite[5];
            page.RaftController.BottomLettersSprites = new UISprite[5];
            var spots = new[] { -815, -665, -515, -370, -225 };
            for (var i = 0; i < 5; i++)
            {
                var parts = page.ContainerParts.gameObject;
                page.RaftController.TopLettersSprites[i] = Widget<UISprite>(parts, "Spot" + (i + 1) + "Top", spots[i], -200, 80, 80);
                page.RaftController.BottomLettersSprites[i] = Widget<UISprite>(parts, "Spot" + (i + 1) + "Bottom", spots[i], -300, 80, 80);
            }

            // A log: its body sprite and collider on the root, its letter twice on its ends.
            var log = Engine.Prefab("Log").AddComponent<Timber>();
            log.View = log.gameObject.AddComponent<UISprite>();
            log.View.spriteName = "Timber_1_2";
            log.View.width = 528;
            log.View.height = 137;
            log.Collider = log.gameObject.AddComponent<BoxCollider2D>();
            log.Collider.size = new Vector2(240, 110);
            log.Labels = new List<UISprite>
            {
                Widget<UISprite>(log.gameObject, "LogLetterLeft", -200, 30, 60, 60),
                Widget<UISprite>(log.gameObject, "LogLetterRight", 160, -20, 60, 60)
            };
            page.LogPrefab = log;
            page.PositionsPart = new[]
            {
                new Vector2(100, 350), new Vector2(550, 350), new Vector2(300, 100), new Vector2(750, 100), new Vector2(550, -150)
            };
        }
    }
}
