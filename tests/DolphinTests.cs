/*
 * Plays the dolphin ball game through a TestHost, feeding it scripted commands such as "open",
 * "tap" and "wait" and then checking its logged lines, saved options and scene objects. The
 * helpers read the current question from the last logged name sound and tap the ball whose label
 * matches it, so every correct answer depends on the order of the log. Each test starts from a new
 * host, and most end by checking NoErrors.
 */
using System.Linq;
using example;
using letters.Scripts.Pages;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace tests
{
    public class DolphinTests
    {
        private static DolphinPage Page
        {
            get { return (DolphinPage)Scene.Pages["DolphinPage"]; }
        }

        // What the dolphin last asked for: "upper"/"lower" and a letter's name, or a number's name.
        private static string Asked(TestHost game)
        {
            // The last line naming a sound under a Names folder holds the question. Splitting on
            // '/' and '_' keeps its final piece, so "sound: LettersNames/b" gives "b" and a line
            // ending "NumbersNames/en_7" gives "7".
            var name = game.Lines.Last(l => l.Contains("Names/")).Split('/', '_').Last();
            // A question counts as capital only when the last alphabet sound ends in "upper". With
            // no such line the null result compares unequal to true and the lower-case name is
            // kept.
            var upper = game.Lines.LastOrDefault(l => l.Contains("sound: alphabet/"))?.EndsWith("upper") == true;
            return upper ? name.ToUpper() : name;
        }

        // Taps the asked ball, then waits for the next question.
        private static void TapAsked(TestHost game, int times = 1)
        {
            for (var i = 0; i < times; i++)
            {
                var asked = Asked(game);
                // First throws when no ball label equals the question, which stops the test; the 7
                // seconds cover the answer and the next question.
                game.Do("tap " + Page.BallController.Balls.First(b => b.Label.text == asked).name, "wait 7");
            }
        }

        private static TestHost Open()
        {
            var game = new TestHost();
            game.Do("open DolphinPage", "wait 8");
            return game;
        }

        [Fact]
        public void PlaysFromOpenToTheRewardsPage()
        {
            var game = Open();
            Assert.True(game.Saw("sound: Acts/Dolphin/Dolphin_Intro1"));
            // Two correct taps raise DolphinProgress by one, as the next test shows, so six taps
            // play three rounds with one jump each and reach the rewards. After that, progress and
            // the same-activity flag are back to 0.
            TapAsked(game, 6);
            Assert.Equal(3, game.Lines.Count(l => l.Contains("dolphin_jumps_out_from_water")));
            Assert.True(game.Saw("page: RewardsPage"));
            Assert.Equal(0, game.App.AppOptions.DolphinProgress);
            Assert.Equal(0, PlayerPrefs.GetInt("IsSameActivity", -1));
            game.NoErrors();
        }

        // The rules the play rests on.

        [Fact]
        public void AWrongBallIsRefusedAndTheSecondSendsTheDolphinAwayForNewBalls()
        {
            var game = Open();
            var wrong = Page.BallController.Balls.Where(b => b.Label.text != Asked(game)).ToList();
            // The first wrong ball is only refused with an incorrect sound. The second, tapped 3
            // seconds later, hides that ball's shadow while the dolphin leaves, and 8 seconds
            // later a new set shows it again with no progress gained.
            game.Do("tap " + wrong[0].name, "wait 3", "tap " + wrong[1].name);
            Assert.True(game.Saw("sound: Acts/Dolphin/Incorrects/Incorrect_1"));
            Assert.False(wrong[1].Shadow.activeSelf);
            game.Do("wait 8");
            Assert.True(wrong[1].Shadow.activeSelf);
            Assert.Equal(0, game.App.AppOptions.DolphinProgress);
            TapAsked(game, 2);
            Assert.Equal(1, game.App.AppOptions.DolphinProgress);
            game.NoErrors();
        }

        [Fact]
        public void TheHandShowsTheAskedBallWhenTheChildWaits()
        {
            var game = Open();
            // Polls in 0.1-second steps, for up to 10 seconds, until the hint appears, then allows
            // 0.6 seconds for the hand to reach the ball before comparing exact positions.
            for (var i = 0; i < 100 && !Page.TapHint.gameObject.activeSelf; i++)
            {
                game.Do("wait 0.1");
            }
            game.Do("wait 0.6");
            var asked = Asked(game);
            Assert.Equal(Page.BallController.Balls.First(b => b.Label.text == asked).transform.position, Page.TapHint.transform.position);
        }

        [Fact]
        public void BabyModeTakesAnyBallAndSaysItsName()
        {
            var game = new TestHost();
            game.Do("tap BabyModeButton", "wait 1", "tap BabyModePopupYes", "wait 1", "open DolphinPage", "wait 8");
            Assert.True(game.Saw("sound: Acts/Dolphin/Dolphin_Intro2"));
            for (var i = 0; i < 6; i++)
            {
                // i % 5 + 1 gives Ball1 to Ball5 and then Ball1 again, so baby mode must accept
                // each ball as it comes.
                game.Do("tap Ball" + (i % 5 + 1), "wait 7");
            }
            Assert.True(game.Saw("page: RewardsPage"));
            Assert.True(game.Saw("sound: LettersNames/"));
            // Baby mode says letter names only: neither a case sound nor a throw may appear.
            Assert.False(game.Saw("sound: alphabet/") || game.Saw("ball_throw"));
            game.NoErrors();
        }

        [Fact]
        public void ARestartResumesFromTheSavedProgress()
        {
            var game = Open();
            TapAsked(game, 2);
            Assert.Equal(1, game.App.AppOptions.DolphinProgress);
            // After a finished round the balls' shifted children are back at their origin.
            Assert.All(Page.BallController.Balls, b => Assert.Equal(Vector3.zero, b.ObjShift.transform.localPosition));
            // After Start, the reopened page must show the first progress item full, and four more
            // taps finish the two rounds left.
            game.Start();
            game.Do("open DolphinPage", "wait 8", "look");
            Assert.True(game.Saw("ProgressItem1 (944, 1448) depth 10 sprite progress_item_full"));
            TapAsked(game, 4);
            Assert.True(game.Saw("page: RewardsPage"));
            game.NoErrors();
        }

        [Fact]
        public void AFinishedSetKeepsPlayingWithoutRewards()
        {
            var game = new TestHost();
            // Set before the page opens, so it starts as a finished set: eight taps give four
            // jumps, yet there is no rewards page, no progress item and no saved progress.
            PlayerPrefs.SetInt("SetFinished0", 1);
            game.Do("open DolphinPage", "wait 8");
            TapAsked(game, 8);
            Assert.Equal(4, game.Lines.Count(l => l.Contains("dolphin_jumps_out_from_water")));
            Assert.False(game.Saw("page: RewardsPage"));
            Assert.Null(Engine.Find("ProgressItem1"));
            Assert.Equal(0, game.App.AppOptions.DolphinProgress);
            game.NoErrors();
        }

        // The exercises: the host's repeat button repeats the task and is locked while it speaks;
        // the numbers exercise speaks numbers; the last round completes the exercise.
        [Theory]
        [InlineData("ModularioDolphin")]
        [InlineData("ModularioDolphinLetters2")]
        [InlineData("ModularioDolphinNumbers")]
        public void AnExercisePlaysToItsCompletion(string manager)
        {
            var game = new TestHost();
            game.Do("open DolphinPage " + manager, "wait 5", "tap ModularioRepeatButton", "wait 1");
            // Exactly one letter or number name is logged by now. The second repeat tap, 3 seconds
            // later, adds exactly one more.
            Assert.Equal(1, game.Lines.Count(l => l.Contains("alphabet/") || l.Contains("NumbersNames/")));
            game.Do("wait 2", "tap ModularioRepeatButton", "wait 2");
            Assert.Equal(2, game.Lines.Count(l => l.Contains("alphabet/") || l.Contains("NumbersNames/")));
            Assert.False(Page.HomeButton.activeSelf);
            TapAsked(game, 4);
            Assert.True(game.Saw("exercise completed: " + manager));
            // Number sounds and the numbers intro must appear for the numbers exercise and must
            // not appear for the letter exercises.
            Assert.Equal(manager.EndsWith("Numbers"), game.Saw("sound: NumbersNames/en_") && game.Saw("Dolphin_Intro1_numbers"));
            game.NoErrors();
        }

        // The host's buttons go with their exercise: the next exercise makes one pair, the plain
        // game none.
        [Fact]
        public void ExerciseButtonsLastAsLongAsTheirExercise()
        {
            var game = new TestHost();
            // Opening a second exercise straight after leaving the first must leave one home and
            // one repeat button, not two of each.
            game.Do("open DolphinPage ModularioDolphinNumbers", "wait 3", "tap ModularioHomeButton", "wait 2",
                "open DolphinPage ModularioDolphin", "wait 3");
            Assert.Single(Engine.Objects, go => go.name == "ModularioHomeButton");
            Assert.Single(Engine.Objects, go => go.name == "ModularioRepeatButton");
            // Backing out and reopening as the plain game must remove every host button and bring
            // back the page's own home button.
            game.Do("key escape", "wait 2", "open DolphinPage", "wait 3");
            Assert.DoesNotContain(Engine.Objects, go => go.name.StartsWith("Modulario"));
            Assert.True(Page.HomeButton.activeSelf);
            game.NoErrors();
        }
    }
}
