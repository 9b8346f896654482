/*
 * Plays the letter-naming game through a TestHost: a handle is swiped to move from letter to
 * letter. Open loads the page, optionally as a host exercise, and waits for the first letter.
 * Swipe moves one letter per call and waits for its fish, and each test checks sounds, saved
 * progress and the rewards page.
 */
using example;
using letters.Scripts.Pages;
using UnityEngine;
using Xunit;

namespace tests
{
    public class NamingTests
    {
        private static NamingPage Page
        {
            get { return (NamingPage)Scene.Pages["NamingPage"]; }
        }

        // The preloader dives, then the first letter slides in and its fish shows.
        private static TestHost Open(TestHost game, string manager = "")
        {
            // With no manager the command ends in a space and opens the plain game. The 10 seconds
            // cover the preloader dive and the first letter's arrival.
            game.Do("open NamingPage " + manager, "wait 10");
            return game;
        }

        // Swipes the handle towards the next letter (or the previous one) and waits for its fish.
        private static void Swipe(TestHost game, int times, int dx = -100)
        {
            for (var i = 0; i < times; i++)
            {
                // A negative dx moves to the next letter and a positive one to the previous.
                game.Do("swipe Handle " + dx, "wait 4");
            }
        }

        [Fact]
        public void PlaysFromOpenToTheRewardsPage()
        {
            var game = Open(new TestHost());
            Swipe(game, 2);
            // Two swipes reach the third letter with progress 2; one more swipe brings the rewards
            // and resets it to 0.
            Assert.Equal(2, PlayerPrefs.GetInt("NamingProgress"));
            Swipe(game, 1);
            Assert.True(game.Saw("sound: Acts/Naming/sub_diving"));
            Assert.True(game.Saw("sound: Acts/Naming/Names/c"));
            Assert.True(game.Saw("page: RewardsPage"));
            Assert.Equal(0, PlayerPrefs.GetInt("NamingProgress"));
            game.NoErrors();
        }

        // Rules of the activity.

        [Fact]
        public void TappingALetterSaysItsCaseAndNameWithABounce()
        {
            var game = Open(new TestHost());
            // Each tap plays a case sound, the name and a touch sound, so two taps give two of
            // each.
            game.Do("tap BigLetter", "wait 3", "tap SmallLetter", "wait 3");
            Assert.True(game.Saw("sound: alphabet/upper"));
            Assert.True(game.Saw("sound: alphabet/lower"));
            Assert.Equal(2, game.Lines.FindAll(l => l.Contains("sound: LettersNames/a")).Count);
            Assert.Equal(2, game.Lines.FindAll(l => l.Contains("sound: Acts/Naming/letter_touch")).Count);
            game.NoErrors();
        }

        [Fact]
        public void AShortSwipeOrALetterSeenBeforeDoesNotCount()
        {
            var game = Open(new TestHost());
            // A swipe of 20 is too short to move on. Going forward and back again names the first
            // letter a second time but adds no progress for the return.
            game.Do("swipe Handle -20", "wait 4");
            Assert.False(game.Saw("Names/b"));
            Swipe(game, 1);
            Swipe(game, 1, 100);
            Assert.Equal(2, game.Lines.FindAll(l => l.Contains("sound: Acts/Naming/Names/a")).Count);
            Assert.Equal(1, PlayerPrefs.GetInt("NamingProgress"));
            Assert.False(game.Saw("page: RewardsPage"));
            game.NoErrors();
        }

        [Fact]
        public void TheGhostHandleShowsWhenTheChildWaits()
        {
            var game = Open(new TestHost());
            game.Do("wait 2");
            // After 2 idle seconds the ghost handle shows, and a swipe hides it.
            Assert.True(Page.HandleController.GhostObject.gameObject.activeSelf);
            Swipe(game, 1);
            Assert.False(Page.HandleController.GhostObject.gameObject.activeSelf);
        }

        [Fact]
        public void ResumesFromTheSavedLetter()
        {
            var game = Open(new TestHost());
            Swipe(game, 1);
            game.Start();
            // Clearing the log after the restart makes the checks see only the reopened page,
            // which starts at the second letter.
            game.Lines.Clear();
            Open(game);
            Assert.True(game.Saw("sound: Acts/Naming/Names/b"));
            Assert.False(game.Saw("Names/a"));
            Swipe(game, 2);
            Assert.True(game.Saw("page: RewardsPage"));
            game.NoErrors();
        }

        [Fact]
        public void AFinishedSetPlaysOnWithoutProgressOrRewards()
        {
            var game = new TestHost();
            PlayerPrefs.SetInt("SetFinished0", 1);
            Open(game);
            Assert.False(Page.ProgressBar.gameObject.activeSelf);
            // Within four swipes the first letter comes round again and is named twice, while the
            // progress bar stays hidden and nothing is saved.
            Swipe(game, 4);
            Assert.Equal(2, game.Lines.FindAll(l => l.Contains("sound: Acts/Naming/Names/a")).Count);
            Assert.False(game.Saw("page: RewardsPage"));
            Assert.Equal(0, PlayerPrefs.GetInt("NamingProgress"));
            game.NoErrors();
        }

        [Fact]
        public void BabyModeKeepsTheShipProgressAtTheRewards()
        {
            var game = new TestHost();
            game.Do("tap BabyModeButton", "tap BabyModePopupYes", "wait 1");
            Open(game);
            Swipe(game, 3);
            Assert.True(game.Saw("event: baby_mode_activity_started"));
            Assert.True(game.Saw("page: RewardsPage"));
            // Baby mode reaches the rewards yet leaves the ship progress at 0.
            Assert.Equal(0, PlayerPrefs.GetInt("ShipProgress0", -1));
            game.NoErrors();
        }

        // The exercise of the host app.

        [Fact]
        public void ModularioNamingPlaysItsLettersToCompleteExercise()
        {
            var game = Open(new TestHost(), "ModularioNaming");
            Assert.False(Page.HomeButton.activeSelf);
            // The exercise plays letter sounds rather than names, starting with m and reaching t
            // after three swipes.
            game.Do("tap BigLetter", "wait 3");
            Assert.True(game.Saw("sound: LettersSounds/m"));
            Swipe(game, 3);
            Assert.True(game.Saw("sound: Acts/Naming/Sounds/t"));
            Assert.True(game.Saw("exercise completed: ModularioNaming"));
            Assert.False(game.Saw("page: RewardsPage"));
            game.NoErrors();
        }
    }
}
