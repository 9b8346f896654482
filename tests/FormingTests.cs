/*
 * Plays the letter-forming puzzle by dragging pieces onto their targets through a TestHost, and
 * checks snaps, sounds, buttons, hints and saved progress. Open presets progress and the finished
 * flag before the page opens. Top picks the piece a drag will grab, DragTop drags it towards its
 * target, and BuildLetter repeats that until every piece has snapped.
 */
using System.Linq;
using example;
using letters.Scripts.Pages;
using letters.Scripts.Pages.Forming;
using UnityEngine;
using Xunit;

namespace tests
{
    public class FormingTests
    {
        private static FormingPage Page => (FormingPage)Scene.Pages["FormingPage"];

        private static bool Shown(Component c) => c.gameObject.activeInHierarchy;

        private static int Count(TestHost game, string text) => game.Lines.Count(l => l.Contains(text));

        /// <summary>
        /// Pieces are positioned relative to the page; adding (1024, 768) gives the screen point
        /// that Drag expects.
        /// </summary>
        private static Vector2 OnScreen(Vector2 local) => local + new Vector2(1024, 768);

        /// <summary>
        /// The highest depth is drawn on top, so a drag starting at its position grabs this piece
        /// and not one beneath it. First throws when all pieces have snapped.
        /// </summary>
        private static LetterPiece Top => Page.Pieces.Where(p => !p.IsSnapped).OrderByDescending(p => p.View.depth).First();

        // Drags the top free piece straight towards its target, stopping missBy short of it.
        private static void DragTop(TestHost game, float missBy = 0)
        {
            var piece = Top;
            Vector2 from = piece.transform.localPosition;
            var away = from - piece.TargetPosition;
            // Stops missBy short of the target, along the line back towards the piece. With the
            // piece offset (300, 400) from its target the distance is 500, so missBy 80 lands at
            // (48, 64) from the target, 80 short. The tiny 1e-6 keeps the division finite when the
            // piece already sits on its target, and missBy 0 drops it right on it.
            var to = piece.TargetPosition + away * (missBy / (float)System.Math.Sqrt(away.x * away.x + away.y * away.y + 1e-6f));
            game.Drag(OnScreen(from), OnScreen(to));
        }

        private static void BuildLetter(TestHost game)
        {
            // At most ten drags, so a piece that never snaps ends the loop instead of hanging the
            // test.
            for (var i = 0; i < 10 && Page.Pieces.Any(p => !p.IsSnapped); i++)
            {
                DragTop(game);
            }
        }

        private static TestHost Open(string command = "open FormingPage", int progress = 0, int finished = 0)
        {
            var game = new TestHost();
            // Both values are set before the open command, so the page reads them as it opens.
            game.App.AppOptions.FormingProgress = progress;
            PlayerPrefs.SetInt("SetFinished0", finished);
            game.Do(command, "wait 2");
            return game;
        }

        [Fact]
        public void PlaysThreeLettersToTheRewardsPage()
        {
            var game = Open();
            BuildLetter(game);
            game.Do("wait 4", "tap NextButton");
            BuildLetter(game);
            game.Do("wait 4", "tap NextButton");
            BuildLetter(game);
            // The rewards page comes only after a further pause: it is not there 4 seconds after
            // the last letter, but it is there by 5.1.
            game.Do("wait 4");
            Assert.False(game.Saw("page: RewardsPage"));
            game.Do("wait 1.1");
            Assert.True(game.Saw("page: RewardsPage"));
            Assert.Equal(17, Count(game, "sound: Acts/Forming/snap"));
            Assert.True(game.Saw("sound: LettersNames/c") && game.Saw("sound: LettersSounds/c"));
            Assert.Equal(0, game.App.AppOptions.FormingProgress);
            game.NoErrors();
        }

        [Fact]
        public void APieceDroppedAwayStaysOnScreenUnsnapped()
        {
            var game = Open();
            var piece = Top;
            // Dropped beyond the screen corner, the piece ends inside the page at (896, 640),
            // still unsnapped. A drag that stops 80 short of its target does not snap either.
            game.Drag(OnScreen(piece.transform.localPosition), new Vector2(2200, 1700));
            Assert.False(piece.IsSnapped);
            Assert.Equal(new Vector2(896, 640), (Vector2)piece.transform.localPosition);
            DragTop(game, 80);
            Assert.False(game.Saw("snap"));
            game.NoErrors();
        }

        [Fact]
        public void BabyModeSnapsFromTwiceAsFar()
        {
            var game = Open();
            game.App.AppOptions.IsBabyMode = true;
            // The same 80-short drag that fails in the normal game snaps in baby mode.
            DragTop(game, 80);
            Assert.True(game.Saw("sound: Acts/Forming/snap"));
            game.NoErrors();
        }

        [Fact]
        public void ALetterBuiltBringsBackTheButtonsWithTheirHintsAndPlaysItsNameAtMostEvery2s()
        {
            var game = Open();
            Assert.False(Shown(Page.NextButton) || Shown(Page.PlayLetterButton));
            game.Do("wait 2");
            Assert.True(Shown(Page.DragHint));
            BuildLetter(game);
            game.Do("wait 1.6");
            Assert.True(Shown(Page.NextButton) && Shown(Page.PrevButton) && Shown(Page.PlayLetterButton));
            Assert.True(Shown(Page.TapHint));
            Assert.Equal(1, game.App.AppOptions.FormingProgress);
            // The built letter says its name once by itself. Of the three taps, the second comes
            // at once and is ignored, while the third comes 2 seconds later and plays, giving
            // three names in all.
            game.Do("wait 2.5", "tap PlayLetterButton", "tap PlayLetterButton", "wait 2", "tap PlayLetterButton");
            Assert.Equal(3, Count(game, "sound: LettersNames/a"));
            // Going back from the first letter wraps round to the last one, whose pieces start
            // with 'c'.
            game.Do("tap PrevButton");
            Assert.Equal('c', Page.Pieces[0].name[0]);
            game.NoErrors();
        }

        [Fact]
        public void SavedProgressResumesAtTheNextLetter()
        {
            var game = Open(progress: 2);
            // Progress 2 resumes at the third letter, and finishing it brings the rewards.
            Assert.Equal('c', Page.Pieces[0].name[0]);
            BuildLetter(game);
            game.Do("wait 5.1");
            Assert.True(game.Saw("page: RewardsPage"));
            game.NoErrors();
        }

        [Fact]
        public void AFinishedSetKeepsPlayingWithoutRewards()
        {
            var game = Open(finished: 1);
            Assert.False(Shown(Page.ProgressBar));
            for (var i = 0; i < 3; i++)
            {
                BuildLetter(game);
                game.Do("wait 4", "tap NextButton");
            }
            game.Do("wait 2");
            Assert.False(game.Saw("page: RewardsPage"));
            Assert.Equal(0, game.App.AppOptions.FormingProgress);
            // With the set finished, progress stays 0 and the three Next taps wrap the game back
            // to the first letter.
            Assert.Equal('a', Page.Pieces[0].name[0]);
            game.NoErrors();
        }

        [Fact]
        public void ModularioFormingPlaysItsLetterToCompleteExercise()
        {
            var game = Open("open FormingPage ModularioForming");
            Assert.True(Host.Find("ModularioHomeButton") != null);
            // In the exercise the host's home button takes over: Next and the page's home button
            // stay hidden, and one letter completes the exercise without rewards.
            Assert.False(Shown(Page.NextButton) || Page.HomeButton.activeInHierarchy);
            BuildLetter(game);
            game.Do("wait 5.1");
            Assert.True(game.Saw("sound: LettersNames/f"));
            Assert.True(game.Saw("exercise completed: ModularioForming"));
            Assert.False(game.Saw("page: RewardsPage"));
            game.NoErrors();
        }
    }
}
