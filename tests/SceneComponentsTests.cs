/*
 * Checks components that act from the scene alone: the home button texture, the start menu popups,
 * the dolphin page's water frames and the ship wreck animals. Each test builds a TestHost and
 * opens a page. It then finds objects with Engine.Find, advances time with Do or Wait, and samples
 * sprite names or positions. The last test follows each fish's x through 200 half-second steps,
 * counting the crossings that restart and checking where each began.
 */
using System.Linq;
using Assets.FenvilorLib.Unity3D.Pages;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace tests
{
    // The components that the scene holds and no code calls: widgets and the scene's animations.
    public class SceneComponentsTests
    {
        [Fact]
        public void HomeButtonTexturesAreHeldWhileShownAndSwappedOnPress()
        {
            var game = new TestHost();
            game.Do("open LowerCasePage", "wait 2");
            // First throws if no UITexture named HomeButtonTexture lies under the page.
            var texture = Engine.Find("LowerCasePage").GetComponentsInChildren<UITexture>()
                .First(t => t.name == "HomeButtonTexture");
            Assert.Equal("home_1", texture.mainTexture.name);
            // OnPress with true swaps the texture to home_2. Deactivating the button's object
            // clears mainTexture to null.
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
            // The popup is at full scale right after start, and the tap removes it at once, with
            // no wait.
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
            // Four samples 0.5 s apart. The first equals the fourth, and three distinct names
            // appear, so three frames loop within 1.5 s.
            for (var i = 0; i < 4; i++)
            {
                frames.Add(front.spriteName);
                game.Wait(0.5f);
            }
            Assert.Equal(4, frames.Count);
            Assert.Equal(frames[0], frames[3]);
            Assert.Equal(3, frames.Distinct().Count());
            Assert.StartsWith("cut_rack_water_front_", frames[0]);
            // The behind sprite shows the same frame as the front, with "front" replaced by
            // "behind" in the name.
            Assert.Equal(front.spriteName.Replace("front", "behind"), Engine.Find("RackWaterBehind").GetComponent<UISprite>().spriteName);
        }

        [Fact]
        public void ShipWreckAnimalsMove()
        {
            var game = new TestHost();
            game.Do("open ShipWreckPage", "wait 1.5");
            var names = new[] { "Crab", "Seahorse", "Turtle", "Jellyfish1", "Fish1" };
            var animals = Engine.Find("Animals").transform;
            // World positions before the wait. Each second for 20 s they are compared, and |=
            // keeps a fish marked once it has moved.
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

        [Fact]
        public void AfterAReturnEachShipWreckFishStartsOneCrossingAtATime()
        {
            var game = new TestHost();
            // The return's own start of each fish (within 19 s) may cut short a crossing.
            game.Do("open ShipWreckPage", "wait 3", "tap HomeButton", "wait 3", "open ShipWreckPage", "wait 20");
            var fishes = Engine.Find("Animals").GetComponent<letters.Scripts.Pages.ShipWreck.AnimalsAnimation>().Fishes;
            // last holds each fish's x from the previous sample and is updated after every
            // comparison.
            var last = fishes.Select(f => f.transform.localPosition.x).ToList();
            var restarts = new int[fishes.Count];
            for (var step = 0; step < 200; step++)
            {
                game.Wait(0.5f);
                for (var i = 0; i < fishes.Count; i++)
                {
                    // Even fish swim to x 1200, odd ones to -1200; a jump back starts a crossing,
                    // which it does only once the last one has reached its end.
                    var forward = i % 2 == 0 ? 1 : -1;
                    var x = fishes[i].transform.localPosition.x;
                    // A move of over 200 against the swim direction between two samples counts as
                    // a restart. For example, with forward 1, last 1180 and x -1200, the product
                    // is 2380, which is over 200, and last is past 1100, so the check passes.
                    if ((last[i] - x) * forward > 200)
                    {
                        restarts[i]++;
                        Assert.True(last[i] * forward > 1100, "fish " + i + " restarted at " + last[i]);
                    }
                    last[i] = x;
                }
            }
            // Each fish must restart more than once in the 100 s sampled.
            Assert.All(restarts, r => Assert.True(r > 1));
        }
    }
}
