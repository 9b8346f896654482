/*
 * Builds the rewards page under its game object: seven parts whose start and end points are
 * computed from their number, a pier that holds a ship prefab with its water, and the input
 * helpers and home button.
 */
using Assets.FenvilorLib.Unity3D.NGUI.Input;
using Assets.FenvilorLib.Unity3D.NGUI.Layout;
using Assets.FenvilorLib.Unity3D.Pages;
using letters.Scripts.Pages;
using letters.Scripts.Pages.RewardMenu;
using letters.Scripts.Pages.Rewards;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.StandIn;

namespace example
{
    public static partial class Scene
    {
        // The rewards page: the ship's parts the child places, one per activity, each from its
        // start place below to its place on the ship above; the pier with its ship; the pointer
        // reporter and scaler; the home button.
        static partial void BuildRewardsPage(RewardsPage page)
        {
            var go = page.gameObject;
            var parts = page.RewardParts = Child<RewardParts>(go, "RewardParts");
            for (var i = 1; i <= 7; i++)
            {
                var part = Child<RewardPart>(parts.gameObject, "RewardPart" + i);
                // Each part's texture is given as a path, part_1 to part_7, for its loader, rather
                // than set here.
                part.View = Widget<UITexture>(part.gameObject, "RewardPartView" + i, 0, 0, 200, 150, 10 + i);
                part.View.gameObject.AddComponent<RewardPartLoader>().PathTexture = "Images/Rewards/part_" + i;
                part.BoxCollider = part.gameObject.AddComponent<BoxCollider>();
                part.BoxCollider.size = new Vector3(200, 150);
                part.Group = Child(part.gameObject, "RewardPartGroup" + i);
                part.GroupBack = Child(part.gameObject, "RewardPartGroupBack" + i);
                // Start x is 250i - 1000 and end x is 200i - 800. Part 1 goes from (-750, -450) to
                // (-600, 250), and part 7 from (750, -450) to (600, 250).
                part.StartPosition = new Vector3(250 * i - 1000, -450);
                part.EndPosition = new Vector3(200 * i - 800, 250);
                // A depth of 10 + i matches the view's depth, so a higher-numbered part is drawn
                // over a lower one.
                part.Depth = 10 + i;
                parts.Parts.Add(part);
            }

            var pier = Child<ShipAnimationAndState>(go, "Pier");
            page.Ship = pier;
            // The pier moves from x -1300, past the left edge, to 300, at a fixed height of -100.
            pier.StartPosition = new Vector3(-1300, -100);
            pier.EndPosition = new Vector3(300, -100);
            pier.SoundPier = "pier";
            pier.SoundParked = "parked";
            pier.Prefab = Engine.Prefab("Ship");
            var water = pier.Prefab.AddComponent<BoatWaterAnimation>();
            water.Widget = pier.Prefab.AddComponent<UIWidget>();
            // The ship's water is a child of the prefab, 100 below it.
            water.Water = Widget<UISprite>(pier.Prefab, "ShipWater", 0, -100, 600, 100, 5);
            water.BoatName = "ferry";

            page.PointerManipulationReporter = Child<PointerManipulationReporter>(go, "RewardsPointer");
            page.Scaler = Child<Scaler>(go, "RewardsScaler");
            page.HomeButton = Widget<UISprite>(go, "HomeButton", -900, 650, 150, 150, 40)
                .gameObject.AddComponent<UIButtonSimpleBase>();
        }
    }
}
