using System.Linq;
using Assets.FenvilorLib.Unity3D.Pages;
using letters.Scripts.Pages.RewardMenu;
using letters.Scripts.Pages.Rewards;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace tests
{
    // The components that the scene holds and no code calls: reward parts, the pier, and widgets.
    public class SceneComponentsTests
    {
        [Fact]
        public void RewardPartsAreSetDraggedAndPlaced()
        {
            var game = new TestHost();
            game.Do("open RewardsPage", "wait 1.5");
            var part = Engine.Find("RewardParts").GetComponent<RewardParts>().Parts[1];
            part.Init(true, false);
            Assert.Equal(part.StartPosition, part.transform.localPosition);
            Assert.True(part.Group.activeSelf);
            Assert.False(part.GroupBack.activeSelf || part.BoxCollider.enabled);

            part.OnPressDown();
            Assert.Equal(30, part.View.depth);
            Assert.True(part.GroupBack.activeSelf);
            Assert.False(part.Group.activeSelf);
            part.MoveTo(new Vector2(5000, -100), 1);
            Assert.Equal(new Vector3((2048 - 300) / 2f, -100), part.transform.localPosition);

            part.OnPressUp();
            Assert.Equal(part.EndPosition, part.transform.localPosition);
            Assert.Equal(part.Depth, part.View.depth);
            var texture = part.View.mainTexture;
            part.Init(false, false);
            Assert.False(part.gameObject.activeSelf);
            part.Init(false, true);
            Assert.NotSame(texture, part.View.mainTexture);
            Assert.Equal("part_2", part.View.mainTexture.name);
        }

        [Fact]
        public void ShipSwimsToThePierWithItsVoiceOvers()
        {
            var game = new TestHost();
            game.Do("open RewardsPage", "wait 1.5");
            var pier = Engine.Find("Pier").GetComponent<ShipAnimationAndState>();
            double moved = 0;
            pier.OnShipMove = seconds => moved = seconds;
            pier.ShipSwims();
            Assert.Equal(2, moved);
            Assert.Equal(pier.StartPosition, pier.transform.localPosition);
            var water = pier.GetComponentInChildren<BoatWaterAnimation>().Water;
            game.Do("wait 0.35");
            Assert.Equal("cut_water_ferry_1", water.spriteName);
            game.Do("wait 0.3");
            Assert.Equal("cut_water_ferry_2", water.spriteName);
            Assert.True(game.Saw("sound: Acts/RewardsMenu/pier"));
            game.Do("wait 1.5");
            Assert.True(game.Saw("sound: Acts/RewardsMenu/parked"));
            Assert.InRange(pier.transform.localPosition.x, pier.StartPosition.x + 1, pier.EndPosition.x - 1);
            game.Do("wait 3");
            Assert.Equal(pier.EndPosition, pier.transform.localPosition);
            Assert.Equal("cut_water_ferry_stand", water.spriteName);

            pier.ShipDestroy();
            game.Do("wait 0.1");
            Assert.Null(pier.GetComponentInChildren<BoatWaterAnimation>());
            pier.ShipShow();
            Assert.Equal(pier.EndPosition, pier.transform.localPosition);
            Assert.Equal("cut_water_ferry_stand", pier.GetComponentInChildren<BoatWaterAnimation>().Water.spriteName);
        }

        [Fact]
        public void HomeButtonTexturesAreHeldWhileShownAndSwappedOnPress()
        {
            var game = new TestHost();
            game.Do("open LowerCasePage", "wait 2");
            var texture = Engine.Find("LowerCasePage").GetComponentsInChildren<UITexture>()
                .First(t => t.name == "HomeButtonTexture");
            Assert.Equal("home_1", texture.mainTexture.name);
            texture.transform.parent.gameObject.SendMessage("OnPress", true);
            Assert.Equal("home_2", texture.mainTexture.name);
            texture.transform.parent.gameObject.SetActive(false);
            Assert.Null(texture.mainTexture);
        }

        [Fact]
        public void StartMenuPopupsOpenWithoutAnimation()
        {
            var game = new TestHost();
            var popup = Engine.Find("BabyModePromoPopupYes").transform.parent;
            Assert.Equal(Vector3.one, popup.localScale);
            game.Do("tap BabyModePromoPopupYes");
            Assert.Null(Engine.Find("BabyModePromoPopupYes"));
        }

        [Fact]
        public void DolphinRackLoopsItsThreeWaterFrames()
        {
            var game = new TestHost();
            game.Do("open DolphinPage", "wait 1.5");
            var front = Engine.Find("RackWaterFront").GetComponent<UISprite>();
            var frames = new System.Collections.Generic.List<string>();
            for (var i = 0; i < 4; i++)
            {
                frames.Add(front.spriteName);
                game.Wait(0.5f);
            }
            Assert.Equal(4, frames.Count);
            Assert.Equal(frames[0], frames[3]);
            Assert.Equal(3, frames.Distinct().Count());
            Assert.StartsWith("cut_rack_water_front_", frames[0]);
            Assert.Equal(front.spriteName.Replace("front", "behind"), Engine.Find("RackWaterBehind").GetComponent<UISprite>().spriteName);
        }

        [Fact]
        public void ShipWreckAnimalsMove()
        {
            var game = new TestHost();
            game.Do("open ShipWreckPage", "wait 1.5");
            var names = new[] { "Crab", "Seahorse", "Turtle", "Jellyfish1", "Fish1" };
            var animals = Engine.Find("Animals").transform;
            var before = names.Select(n => animals.Find(n).position).ToList();
            var moved = new bool[names.Length];
            for (var second = 0; second < 20; second++)
            {
                game.Wait(1);
                for (var i = 0; i < names.Length; i++)
                {
                    moved[i] |= animals.Find(names[i]).position != before[i];
                }
            }
            Assert.All(moved, Assert.True);
        }
    }
}
