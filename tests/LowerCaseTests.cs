/*
 * Plays the raft game through a TestHost: logs carrying letters are dragged onto the raft spots
 * whose letters match, and once a raft is full the test waits for it to sail and for the next raft
 * to come. Logs lists the free logs, Spot turns a raft spot into a screen point, and PlayRaft
 * fills one raft, so three calls play a full pass.
 */
using System.Linq;
using example;
using letters.Scripts.Pages;
using letters.Scripts.Pages.LowerCase;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace tests
{
    public class LowerCaseTests
    {
        private static LowerCasePage Page => (LowerCasePage)Scene.Pages["LowerCasePage"];

        private static Timber[] Logs()
        {
            // Only active logs not yet fixed to the raft count.
            return Engine.Objects.Select(go => go.GetComponent<Timber>())
                .Where(t => t != null && t.gameObject.activeInHierarchy && !t.IsSnapped).ToArray();
        }

        // The screen point of a raft spot: between its two letters.
        private static Vector2 Spot(int i)
        {
            var raft = Page.RaftController;
            // The midpoint of the spot's top and bottom letters, shifted by (1024, 768) into
            // screen coordinates.
            return (Vector2)(raft.TopLettersSprites[i].transform.position + raft.BottomLettersSprites[i].transform.position) / 2
                + new Vector2(1024, 768);
        }

        private static void Drag(TestHost game, Timber log, int spot)
        {
            game.Drag((Vector2)log.transform.position + new Vector2(1024, 768), Spot(spot));
            // Half a second lets the log snap or fly back before the next drag.
            game.Wait(0.5f);
        }

        // Drags each log to the last free spot with its letter (in baby mode, to the last free
        // spot), then waits for the cat, the sailing and the next raft.
        private static void PlayRaft(TestHost game, bool anySpot = false)
        {
            var raft = Page.RaftController;
            foreach (var log in Logs())
            {
                // Logs() is taken once, before any drag. For each log, Last picks the highest free
                // spot showing its letter: with "d" on spots 1 and 3, both free, the log goes to
                // spot 3. Baby mode takes the highest free spot of any letter, and Last throws if
                // no spot fits.
                Drag(game, log, Enumerable.Range(0, 5).Last(i => !raft.Passed[i]
                    && (anySpot || raft.TopLettersSprites[i].spriteName == log.Letter + "_small")));
            }
            // Fifteen seconds cover the cat, the sailing and the arrival of the next raft.
            game.Wait(15);
        }

        private static TestHost Open(string command = "open LowerCasePage", bool baby = false)
        {
            var game = new TestHost();
            game.Do("tap BabyModePromoPopupYes");
            if (baby)
            {
                game.Do("tap BabyModeButton", "tap BabyModePopupYes", "wait 1");
            }
            game.Do(command, "wait 6");
            return game;
        }

        [Fact]
        public void ThreeRaftsOpenTheRewardsPage()
        {
            var game = Open();
            Assert.True(game.Saw("sound: Acts/LowerCase/river_ambience"));
            Assert.True(game.Saw("sound: Acts/LowerCase/Raft_1"));
            PlayRaft(game);
            PlayRaft(game);
            Assert.Equal(2, PlayerPrefs.GetInt("LowerCaseProgress"));
            Assert.False(game.Saw("page: RewardsPage"));
            PlayRaft(game);
            Assert.True(game.Saw("sound: Acts/LowerCase/Raft_3"));
            Assert.True(game.Saw("page: RewardsPage"));
            Assert.Equal(0, PlayerPrefs.GetInt("LowerCaseProgress"));
            // The water's texture offset has moved below zero.
            Assert.True(Engine.Find("WaterTexture").GetComponent<UITexture>().uvRect.x < 0);
            game.NoErrors();
        }

        // Rules of a round.

        [Fact]
        public void TheHandShowsALogAndAWrongSpotSendsTheLogBack()
        {
            var game = Open();
            Assert.True(game.Saw("sound: Acts/LowerCase/timber_grab"));
            var log = Logs()[0];
            // Drags to the first spot whose letter differs from the log's. The log must return to
            // its start, unsnapped and without an install sound.
            Drag(game, log, Enumerable.Range(0, 5).First(i => Page.RaftController.TopLettersSprites[i].spriteName != log.Letter + "_small"));
            Assert.Equal(log.StartPosition, (Vector2)log.transform.localPosition);
            Assert.False(log.IsSnapped);
            Assert.False(game.Saw("timber_install"));
            game.NoErrors();
        }

        [Fact]
        public void BabyModeFixesLogsOnAnySpotAndSaysTheirNames()
        {
            var game = Open(baby: true);
            Assert.False(game.Saw("Raft_1"));
            // In baby mode no raft voice plays and the raft's top letters are hidden.
            Assert.False(Page.RaftController.TopLettersSprites[0].enabled);
            var letters = Logs().Select(l => l.Letter).ToArray();
            PlayRaft(game, true);
            Assert.Equal(5, game.Lines.Count(l => l.Contains("timber_install")));
            Assert.True(game.Saw("sound: LettersNames/" + letters[0]));
            // Five new free logs are waiting for the next raft.
            Assert.Equal(5, Logs().Length);
            game.NoErrors();
        }

        [Fact]
        public void SavedProgressIsResumed()
        {
            var game = new TestHost();
            game.App.AppOptions.LowerCaseProgress = 2;
            game.Do("tap BabyModePromoPopupYes", "open LowerCasePage", "wait 6");
            // Two saved rafts fill the second progress item, and one more raft reaches the
            // rewards.
            Assert.Equal("progress_item_full", Engine.Find("ProgressItem2").GetComponent<UISprite>().spriteName);
            PlayRaft(game);
            Assert.True(game.Saw("page: RewardsPage"));
            game.NoErrors();
        }

        [Fact]
        public void AFinishedSetPlaysOnWithoutRewardsOrProgress()
        {
            var game = new TestHost();
            PlayerPrefs.SetInt("SetFinished0", 1);
            game.Do("tap BabyModePromoPopupYes", "open LowerCasePage", "wait 6");
            // The finished set hides the progress bar. Three rafts bring no rewards and save
            // nothing, and they still leave five logs for a next raft.
            Assert.False(Page.ProgressBar.gameObject.activeSelf);
            PlayRaft(game);
            PlayRaft(game);
            PlayRaft(game);
            Assert.False(game.Saw("page: RewardsPage"));
            Assert.Equal(0, PlayerPrefs.GetInt("LowerCaseProgress"));
            Assert.Equal(5, Logs().Length);
            game.NoErrors();
        }

        // The exercise of the host app.

        [Fact]
        public void ModularioLowerCasePlaysItsLettersToCompleteExercise()
        {
            var game = Open("open LowerCasePage ModularioLowerCase");
            Assert.False(Page.HomeButton.activeSelf);
            Assert.NotNull(Engine.Find("ModularioHomeButton"));
            // The exercise's first raft holds the letters d, d, e, e and f in some order, and
            // three rafts complete it without rewards.
            Assert.Equal("ddeef", string.Concat(Logs().Select(l => l.Letter).OrderBy(l => l)));
            PlayRaft(game);
            PlayRaft(game);
            PlayRaft(game);
            Assert.True(game.Saw("exercise completed: ModularioLowerCase"));
            Assert.False(game.Saw("page: RewardsPage"));
            game.NoErrors();
        }
    }
}
