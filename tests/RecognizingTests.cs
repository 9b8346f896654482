/*
 * Plays the recognizing page through TestHost. Open taps the baby-mode promo away, opens the page
 * (with an exercise manager if one is given) and waits out the start. Cast polls the fishes and
 * taps the catch button when a fitting one is near the hook, and PlayUntil repeats casts until a
 * given log line appears. The tests check sounds, prize-fish textures, progress sprites, screen
 * sleep and the PlayerPrefs keys the page writes. Prefs from the callback are written after the
 * TestHost is built and before the page opens, so the page sees them when it starts.
 */
using System;
using System.Linq;
using example;
using letters.Scripts.Pages;
using NGUI.Scripts.UI;
using UnityEngine;
using Xunit;

namespace tests
{
    public class RecognizingTests
    {
        private static RecognizingPage Page => (RecognizingPage)Scene.Pages["RecognizingPage"];

        private static TestHost Open(string manager = null, Action prefs = null)
        {
            var game = new TestHost();
            prefs?.Invoke();
            // With no manager the string ends in a space, which Trim removes, leaving "open
            // RecognizingPage". wait 12 lets the page settle before the first cast.
            game.Do("tap BabyModePromoPopupYes", ("open RecognizingPage " + manager).Trim(), "wait 12");
            return game;
        }

        // Waits for a fish with the asked letter (or with another letter) to swim over the hook,
        // casts, and lets the hook come back down.
        private static void Cast(TestHost game, bool asked = true)
        {
            // 600 polls of 0.1 s give up to 60 s of game time to find a fish before the test
            // fails.
            for (var i = 0; i < 600; i++)
            {
                // A fish qualifies only if it is active, its collider is enabled, and its label is
                // not empty. Its label must also match the asked letter (or differ from it when
                // asked is false), and its local x must lie between 0 and 120.
                if (Page.FishesFactory.Fishes.Any(f => f.gameObject.activeSelf && f.GetComponent<BoxCollider>().enabled
                    && f.Label.text != "" && (f.Label.text == Page.LabelName.text) == asked
                    && f.transform.localPosition.x >= 0 && f.transform.localPosition.x <= 120))
                {
                    game.Do("tap CatchButton", "wait 5.5");
                    return;
                }
                game.Do("wait 0.1");
            }
            Assert.Fail("no fish to catch");
        }

        private static void PlayUntil(TestHost game, string line)
        {
            // At most 30 casts; the loop stops as soon as the line has been logged.
            for (var i = 0; i < 30 && !game.Saw(line); i++)
            {
                Cast(game);
            }
            // wait 3 lets what follows the awaited line run before the check and NoErrors.
            game.Do("wait 3");
            Assert.True(game.Saw(line), line);
            game.NoErrors();
        }

        /// <summary>
        /// Returns the sprite name of the child named "ProgressItem" plus n under the progress bar;
        /// for example, Item(1) reads ProgressItem1.
        /// </summary>
        private static string Item(int n) => Page.ProgressBar.transform.Find("ProgressItem" + n).GetComponent<UISprite>().spriteName;

        /// <summary>
        /// Counts matching log lines, so a sound's plays can be compared before and after taps.
        /// </summary>
        private static int Count(TestHost game, string text) => game.Lines.Count(l => l.Contains(text));

        [Fact]
        public void PlaysFromOpenToTheRewardsPage()
        {
            var game = Open();
            PlayUntil(game, "page: RewardsPage");
            Assert.True(game.Saw("Catches/catch_a") && game.Saw("Catches/catch_b") && game.Saw("Catches/catch_c"));
            // The -1 default would show a missing key; both keys must read 0 once the rewards page
            // is reached.
            Assert.Equal(0, PlayerPrefs.GetInt("RecognizingProgress", -1));
            Assert.Equal(0, PlayerPrefs.GetInt("IsSameActivity", -1));
        }

        [Fact]
        public void OnlyTheAskedLetterFillsAPrizeFishAndTheFieldReplaysTheIntroEvery5s()
        {
            var game = Open();
            // Screen sleep is off while the page plays and back to SystemSetting after leaving.
            Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
            // A wrong catch leaves the first prize fish gray; only catching the asked letter turns
            // it green.
            Cast(game, asked: false);
            Assert.True(game.Saw("Wrongs/wrong_") && game.Saw("TryAgains/try_again_a") && game.Saw("fish_drop_in_water"));
            Assert.Equal("fish_cartoon_gray", Page.FishesPrize[0].mainTexture.name);
            Cast(game);
            Assert.Equal("fish_cartoon_green", Page.FishesPrize[0].mainTexture.name);
            Assert.True(game.Saw("More/more_2"));

            // Taps on the field replay fishing_1 at most once in 5 s. A tap one second after the
            // first adds nothing, while a tap after another 5 s adds one.
            var intros = Count(game, "fishing_1");
            game.Do("tap GameField", "wait 1", "tap GameField");
            Assert.Equal(intros + 1, Count(game, "fishing_1"));
            game.Do("wait 5", "tap GameField");
            Assert.Equal(intros + 2, Count(game, "fishing_1"));

            game.Do("tap HomeButton", "wait 3");
            Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
            game.NoErrors();
        }

        [Fact]
        public void BabyModeAsksTheCapitalNamesItOnACatchAndStillRewards()
        {
            // In baby mode the asked letter is the capital "A", and a catch speaks its name.
            var game = Open(prefs: () => PlayerPrefs.SetInt("IsBabyMode", 1));
            Assert.Equal("A", Page.LabelName.text);
            Cast(game);
            Assert.True(game.Saw("sound: LettersNames/A"));
            PlayUntil(game, "page: RewardsPage");
            // No correct or wrong lines play, yet the rewards page still opens and ShipProgress0
            // is written as 0.
            Assert.False(game.Saw("Corrects/") || game.Saw("Wrongs/"));
            Assert.Equal(0, PlayerPrefs.GetInt("ShipProgress0", -1));
        }

        [Fact]
        public void ResumesFromTheSavedRound()
        {
            var game = Open();
            // After the b catch the saved round is 1. Reopening shows b with the first progress
            // item full and the second empty.
            PlayUntil(game, "Catches/catch_b");
            Assert.Equal(1, PlayerPrefs.GetInt("RecognizingProgress", 0));
            game.Do("tap HomeButton", "wait 3", "open RecognizingPage", "wait 12");
            Assert.Equal("b", Page.LabelName.text);
            Assert.Equal("progress_item_full", Item(1));
            Assert.Equal("progress_item_empty", Item(2));
        }

        [Fact]
        public void AFinishedSetKeepsPlayingWithoutRewards()
        {
            var game = Open(prefs: () => PlayerPrefs.SetInt("SetFinished0", 1));
            // With the set finished the progress bar has no items.
            Assert.Equal(0, Page.ProgressBar.transform.childCount);
            for (var i = 0; i < 9; i++)
            {
                Cast(game);
            }
            game.Do("wait 5");
            Assert.Equal("a", Page.LabelName.text);
            // After nine casts the label reads "a", no rewards page opened, and
            // RecognizingProgress was never written (still the -1 default).
            Assert.False(game.Saw("page: RewardsPage") || PlayerPrefs.GetInt("RecognizingProgress", -1) != -1);
            game.NoErrors();
        }

        [Fact]
        public void ModularioRecognizingPlaysToCompleteExercise()
        {
            var game = Open("ModularioRecognizing");
            // In the exercise the home button is hidden, and "m" is asked first.
            Assert.False(Page.HomeButton.activeSelf);
            Assert.Equal("m", Page.LabelName.text);
            PlayUntil(game, "Catches/catch_b");
            Assert.Equal("progress_item_full", Item(1));
            PlayUntil(game, "exercise completed: ModularioRecognizing");
            // The exercise ends with an exercise-completed line instead of the rewards page.
            Assert.False(game.Saw("page: RewardsPage"));
        }

        [Fact]
        public void ModularioRecognizingNumbersSpeaksNumbersAndLocksRepeatWhileSpeaking()
        {
            var game = Open("ModularioRecognizingNumbers");
            Assert.True(game.Saw("cat_1_numbers") && game.Saw("NumbersNames/en_3"));
            var asked = Count(game, "Rounds/round_3_numbers");
            // Repeat replays the round prompt. A tap one second after the first adds no play,
            // while a tap 1.5 s later plays it again.
            game.Do("tap ModularioRepeatButton", "wait 1", "tap ModularioRepeatButton");
            Assert.Equal(asked + 1, Count(game, "Rounds/round_3_numbers"));
            game.Do("wait 1.5", "tap ModularioRepeatButton");
            Assert.Equal(asked + 2, Count(game, "Rounds/round_3_numbers"));
            PlayUntil(game, "exercise completed: ModularioRecognizingNumbers");
        }
    }
}
