/*
 * Plays the ship wreck page with drags in screen coordinates. Drop lights a coin with the
 * flashlight and drags it to the trunk. PlayTask drops every coin, waits for the trunk to open,
 * and drags the coins in. Open sets baby mode and SetFinished0 before the page opens, so each test
 * starts from known options. Sounds gathers voice and effect lines from the whole log, and the
 * tests check their order together with the progress bar, coin snapping, the rewards page and
 * exercise completion.
 */
using System.Collections.Generic;
using System.Linq;
using example;
using letters.Scripts.Pages;
using letters.Scripts.Pages.ShipWreck;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace tests
{
    public class ShipWreckTests
    {
        /// <summary>
        /// The trunk's point on screen, in the same coordinates that OnScreen returns.
        /// </summary>
        private static readonly Vector2 Trunk = new Vector2(1024, 318);

        private static ShipWreckPage Page
        {
            get { return (ShipWreckPage)Scene.Pages["ShipWreckPage"]; }
        }

        private static TestHost Open(string manager = "", bool baby = false, bool setFinished = false)
        {
            var game = new TestHost();
            game.App.AppOptions.IsBabyMode = baby;
            PlayerPrefs.SetInt("SetFinished0", setFinished ? 1 : 0);
            // wait 6 lets the page's start play out before the first drag.
            game.Do("tap BabyModePromoPopupYes", "open ShipWreckPage " + manager, "wait 6");
            return game;
        }

        private static Vector2 OnScreen(Component c)
        {
            // Adding (1024, 768) moves a centre-origin world position to screen coordinates; for
            // example, a coin at (-300, 50) maps to (724, 818).
            return (Vector2)c.transform.position + new Vector2(1024, 768);
        }

        // The voice lines and effects since the start, without the bubbles.
        private static List<string> Sounds(TestHost game)
        {
            return game.Lines.Where(l => l.Contains("sound: ") && !l.Contains("Bubbles"))
                .Select(l => l.Substring(l.IndexOf("sound: ") + 7)).ToList();
        }

        // Lights the coin (the flashlight just below it) and drops it into the trunk.
        private static void Drop(TestHost game, Coin coin)
        {
            game.Drag(OnScreen(Page.FlashController.View), OnScreen(coin) - new Vector2(0, 250));
            game.Drag(OnScreen(coin), Trunk);
        }

        // Drops the coins (in answer order unless given), then, once the trunk is open, stops
        // its hint with a first touch and drags each coin into it.
        private static void PlayTask(TestHost game, IEnumerable<Coin> order = null)
        {
            foreach (var coin in order ?? Page.Coins)
            {
                Drop(game, coin);
            }
            game.Wait(2);
            game.Drag(OnScreen(Page.Coins[0]), Trunk);
            foreach (var coin in Page.Coins)
            {
                game.Drag(OnScreen(coin), Trunk);
            }
        }

        [Fact]
        public void OpenPlaysToTheRewardsPage()
        {
            var game = Open();
            PlayTask(game);
            // One task fills four progress items; the rewards page opens only after the 4 s wait.
            Assert.Equal(4, Page.ProgressBar.GetComponentsInChildren<UISprite>().Count(s => s.spriteName == "progress_item_full"));
            Assert.Contains("Acts/ShipWreck/chest_complete", Sounds(game));
            Assert.False(game.Saw("page: RewardsPage"));
            game.Wait(4);
            Assert.True(game.Saw("page: RewardsPage"));
            Assert.Equal(0, PlayerPrefs.GetInt("IsSameActivity", -1));
            game.NoErrors();
        }

        [Fact]
        public void AWrongCoinGoesBackWithThatWasFindLines()
        {
            var game = Open();
            var b = Page.Coins[1];
            Drop(game, b);
            game.Wait(6);
            // Within 6 s the wrong coin is back at its start. The lines from ship_7 on name b and
            // then ask again for a.
            Assert.Equal(b.StartPosition, (Vector2)b.transform.localPosition);
            var sounds = Sounds(game);
            Assert.Equal(new[] { "Acts/ShipWreck/Ship/ship_7", "LettersNames/b", "Acts/ShipWreck/find_the_letter", "LettersNames/a" },
                sounds.Skip(sounds.IndexOf("Acts/ShipWreck/Ship/ship_7")).Take(4));
            Drop(game, Page.Coins[0]);
            // After the wrong try the right coin still snaps, and b does not.
            Assert.True(Page.Coins[0].IsSnapped && !b.IsSnapped);
            game.NoErrors();
        }

        [Fact]
        public void BabyModeTakesTheCoinsInAnyOrder()
        {
            var game = Open(baby: true);
            // The baby-mode start ends on Ship_4, and the reversed order is accepted with no
            // ship_7 line.
            Assert.Equal("Acts/ShipWreck/Ship/Ship_4", Sounds(game).Last());
            PlayTask(game, Page.Coins.AsEnumerable().Reverse().ToList());
            Assert.DoesNotContain("Acts/ShipWreck/Ship/ship_7", Sounds(game));
            game.Wait(4);
            Assert.True(game.Saw("page: RewardsPage") && PlayerPrefs.GetInt("ShipProgress0", -1) == 0);
            game.NoErrors();
        }

        [Fact]
        public void ALeftTaskStartsAgainFromTheFirstCoin()
        {
            var game = Open();
            Drop(game, Page.Coins[0]);
            Drop(game, Page.Coins[1]);
            // Leaving mid-task and reopening unsnaps every coin, and the whole task then plays
            // again.
            game.Do("tap HomeButton", "wait 3", "open ShipWreckPage", "wait 6");
            Assert.All(Page.Coins, coin => Assert.False(coin.IsSnapped));
            PlayTask(game);
            game.Wait(4);
            Assert.True(game.Saw("page: RewardsPage"));
            game.NoErrors();
        }

        [Fact]
        public void AFinishedSetKeepsPlayingWithoutRewards()
        {
            var game = Open(setFinished: true);
            // With the set finished the progress bar is hidden. After the task the trunk is back
            // at its first sprite, and every coin is shown and unsnapped.
            Assert.False(Page.ProgressBar.gameObject.activeSelf);
            PlayTask(game);
            game.Wait(6);
            Assert.False(game.Saw("page: RewardsPage"));
            Assert.Equal("cut_panel_trunk_1", Page.TrunkController.TrunkSprite.spriteName);
            Assert.All(Page.Coins, coin => Assert.True(coin.gameObject.activeSelf && !coin.IsSnapped));
            // The trunk's and the next task's timers are gone once they ticked; the coin blink's
            // stays.
            Assert.Single(Page.GetComponents<Assets.FenvilorLib.Unity3D.Timer.DispatcherTimer>());
            game.NoErrors();
        }

        [Theory]
        [InlineData("ModularioShipWreck", 2, "LettersNames/f")]
        [InlineData("ModularioShipWreckNumbers", 2, "NumbersNames/en_1")]
        [InlineData("ModularioShipWreckNumbersNew", 1, "NumbersNames/en_2")]
        [InlineData("ModularioShipWreckLettersNew", 1, "LettersSounds/w")]
        public void AnExercisePlaysToCompleteExercise(string manager, int tasks, string firstAnswer)
        {
            // tasks is how many PlayTask rounds the manager needs, and firstAnswer must appear
            // among the sounds. The exercise shows its own home button instead of the page's.
            var game = Open(manager);
            Assert.True(Engine.Find("ModularioHomeButton").activeInHierarchy && !Page.HomeButton.activeSelf);
            for (var i = 0; i < tasks; i++)
            {
                PlayTask(game);
                game.Wait(4);
            }
            Assert.Contains(firstAnswer, Sounds(game));
            Assert.True(game.Saw("exercise completed: " + manager));
            Assert.False(game.Saw("page: RewardsPage"));
            game.NoErrors();
        }
    }
}
