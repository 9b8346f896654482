/*
 * Plays the letter-finding game through a TestHost: a word swims in and the child taps every copy
 * of an asked letter. Question reads the asked letter from the page's log, Labels lists the
 * letters of the word on screen, and FindLetters waits for the word and taps each matching label,
 * so a single call answers one word.
 */
using System.Linq;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace tests
{
    public class IdentifyingTests
    {
        // The asked letter of the word on screen (the page logs it) and the word's labels.
        private static string Question(TestHost game)
        {
            // The page logs "# Find letter: " followed by the letter; the last word of the latest
            // such line is the current question.
            return game.Lines.Last(l => l.Contains("# Find letter: ")).Split(' ').Last();
        }

        private static UILabel[] Labels()
        {
            return Engine.Find("ContainerLetters").GetComponentsInChildren<UILabel>();
        }

        // Waits for the word to swim in and zoom, then taps every copy of the asked letter.
        private static void FindLetters(TestHost game)
        {
            game.Do("wait 8");
            var question = Question(game);
            // Labels are lowered before comparing, so capital copies count as the asked letter
            // too.
            foreach (var label in Labels().Where(l => l.text.ToLower() == question))
            {
                game.Do("tap " + label.name);
            }
        }

        private static int Count(TestHost game, string text, int from = 0)
        {
            // Skipping the first lines counts only what was logged after a given point.
            return game.Lines.Skip(from).Count(l => l.Contains(text));
        }

        [Fact]
        public void PlaysFromOpenToTheRewardsPage()
        {
            var game = new TestHost();
            game.Do("tap BabyModePromoPopupYes", "open IdentifyingPage");
            var saved = 0;
            // Plays up to 20 words, stopping once the rewards page shows. saved keeps the highest
            // progress seen, because the stored value is reset to 0 when the rewards come.
            for (var i = 0; i < 20 && !game.Saw("page: RewardsPage"); i++)
            {
                FindLetters(game);
                saved = System.Math.Max(saved, PlayerPrefs.GetInt("IdentifyingProgress", 0));
            }
            Assert.True(game.Saw("page: RewardsPage"));
            Assert.Equal(3, saved);
            Assert.Equal(0, PlayerPrefs.GetInt("IdentifyingProgress", -1));
            Assert.Equal(0, PlayerPrefs.GetInt("IsSameActivity", -1));
            game.NoErrors();
        }

        [Fact]
        public void WrongTapTurnsRedAndSaysWrongThenTryAgain()
        {
            var game = new TestHost();
            game.Do("open IdentifyingPage", "wait 5");
            var question = Question(game);
            var wrong = Labels().First(l => l.text.ToLower() != question);
            game.Do("tap " + wrong.name, "wait 3");
            Assert.Equal(Color.red, wrong.color);
            Assert.True(game.Saw("sound: Wrongs/wrong_" + wrong.text));
            Assert.True(game.Saw("sound: TryAgains/try_again_" + question));
            Assert.Equal(0, Count(game, "sound: Corrects/"));
            game.NoErrors();
        }

        [Fact]
        public void BabyModeMarksTheAnswerAndIgnoresWrongTaps()
        {
            var game = new TestHost();
            PlayerPrefs.SetInt("IsBabyMode", 1);
            game.Do("open IdentifyingPage", "wait 5");
            var question = Question(game);
            // In baby mode exactly one label matches, and it is green before any tap. A wrong tap
            // makes no wrong sound, and the answer says its name.
            var answer = Labels().Single(l => l.text.ToLower() == question);
            Assert.Equal(Color.green, answer.color);
            game.Do("tap " + Labels().First(l => l != answer).name, "wait 3", "tap " + answer.name, "wait 1");
            Assert.Equal(0, Count(game, "sound: Wrongs/"));
            Assert.True(game.Saw("sound: LettersNames/" + question));
            game.NoErrors();
        }

        [Fact]
        public void SavedProgressResumesAndOnePassMoreRewards()
        {
            var game = new TestHost();
            PlayerPrefs.SetInt("IdentifyingProgress", 2);
            game.Do("open IdentifyingPage", "wait 1");
            // Counts every sprite showing a full progress item, which must be the two saved ones.
            Assert.Equal(2, Engine.Objects.Count(o => o.GetComponent<UISprite>()?.spriteName == "progress_item_full"));
            // From a saved progress of 2, three more words are enough for the rewards.
            for (var i = 0; i < 3; i++)
            {
                FindLetters(game);
            }
            game.Do("wait 5");
            Assert.True(game.Saw("page: RewardsPage"));
        }

        [Fact]
        public void FinishedSetKeepsPlayingWithoutRewardsOrSaving()
        {
            var game = new TestHost();
            PlayerPrefs.SetInt("SetFinished0", 1);
            game.Do("open IdentifyingPage");
            for (var i = 0; i < 10; i++)
            {
                FindLetters(game);
            }
            game.Do("wait 8");
            Assert.False(game.Saw("page: RewardsPage"));
            Assert.Equal(0, PlayerPrefs.GetInt("IdentifyingProgress", 0));
            // Ten answered words plus one more already asked make eleven questions, with no
            // rewards and nothing saved.
            Assert.Equal(11, Count(game, "# Find letter: "));
            game.NoErrors();
        }

        [Fact]
        public void RepeatButtonReplaysTheTaskAndIsLockedWhileItSpeaks()
        {
            var game = new TestHost();
            game.Do("open IdentifyingPage ModularioIdentifying");
            FindLetters(game);
            game.Do("wait 8");
            var from = game.Lines.Count;
            // Lines are counted from here on. The second tap, 0.6 seconds after the first, is
            // dropped while the task is spoken, and a third tap a second later plays it again.
            game.Do("tap ModularioRepeatButton", "wait 0.6", "tap ModularioRepeatButton");
            Assert.Equal(1, Count(game, "sound: Acts/Identifying/Finds/find_b", from));
            game.Do("wait 1", "tap ModularioRepeatButton");
            Assert.Equal(2, Count(game, "sound: Acts/Identifying/Finds/find_b", from));
        }

        [Fact]
        public void ModularioIdentifyingExerciseCompletes()
        {
            var game = new TestHost();
            game.Do("open IdentifyingPage ModularioIdentifying");
            // Inside the exercise the page's own home button is hidden.
            Assert.False(Engine.Find("IdentifyingPage").transform.Find("HomeButton").gameObject.activeSelf);
            for (var i = 0; i < 3; i++)
            {
                FindLetters(game);
            }
            game.Do("wait 5");
            Assert.True(game.Saw("exercise completed: ModularioIdentifying"));
            Assert.False(game.Saw("page: RewardsPage"));
            game.NoErrors();
        }
    }
}
