using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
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
        // The rewards page: the reward parts the child places, and the pier with its ship.
        static partial void BuildRewardsPage(PageBase page)
        {
            var parts = Child<RewardParts>(page.gameObject, "RewardParts");
            for (var i = 1; i <= 3; i++)
            {
                var part = Child<RewardPart>(parts.gameObject, "RewardPart" + i);
                part.View = Widget<UITexture>(part.gameObject, "RewardPartView" + i, 0, 0, 300, 200, 10 + i);
                part.View.gameObject.AddComponent<RewardPartLoader>().PathTexture = "Images/Rewards/part_" + i;
                part.BoxCollider = part.gameObject.AddComponent<BoxCollider>();
                part.BoxCollider.size = new Vector3(300, 200);
                part.Group = Child(part.gameObject, "RewardPartGroup" + i);
                part.GroupBack = Child(part.gameObject, "RewardPartGroupBack" + i);
                part.StartPosition = new Vector3(-700, 300 - 250 * i);
                part.EndPosition = new Vector3(300 * i - 600, 200);
                part.Depth = 10 + i;
                parts.Parts.Add(part);
            }

            var pier = Child<ShipAnimationAndState>(page.gameObject, "Pier");
            pier.StartPosition = new Vector3(-1300, -400);
            pier.EndPosition = new Vector3(300, -400);
            pier.SoundPier = "pier";
            pier.SoundParked = "parked";
            pier.Prefab = Engine.Prefab("Ship");
            var water = pier.Prefab.AddComponent<BoatWaterAnimation>();
            water.Widget = pier.Prefab.AddComponent<UIWidget>();
            water.Water = Widget<UISprite>(pier.Prefab, "ShipWater", 0, -100, 600, 100, 5);
            water.BoatName = "ferry";
        }
    }
}
