/*
 * Drives a TestHost through page opens, waits and key presses, and checks the two ways navigation
 * moves between pages. One is through the loading screen, where the old page is hidden and the new
 * page's content shows only once the screen hides. The other is a scroll that slides a page off
 * while the page below stays shown. Most tests mark the log length before acting and compare only
 * the later bundle, page and event lines. One test edits the streaming loader's rules and calls
 * Init again, so that pages without a rule load no bundles.
 */
using System.Linq;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.NGUI.MoreGames;
using Assets.FenvilorLib.Unity3D.Pages;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace tests
{
    // Page changes: the loading-page and scroll transitions, bundles, and the pages that use them.
    public class NavigationTests
    {
        /// <summary>
        /// Looks the page up by name in the scene's page table and returns its GameObject, so tests
        /// can check activeSelf on the page itself.
        /// </summary>
        private static GameObject Page(string name)
        {
            return example.Scene.Pages[name].gameObject;
        }

        [Fact]
        public void LoadingPageSwapsBehindTheLoadingScreenAndCompletesWhenItHides()
        {
            var game = new TestHost();
            // Lines logged at start-up, such as the menu bundle load, come before this mark, so
            // Since(mark) leaves them out.
            var mark = game.Lines.Count;
            game.Do("open MoreGamesPage");
            // Straight after the open, with no wait, the loading screen is up, the start menu is
            // hidden and the new page's content is not yet active.
            Assert.True(EntryPointBase.Loading.activeSelf);
            Assert.False(Page("StartMenuPage").activeSelf);
            var moreGames = Page("MoreGamesPage").GetComponentInChildren<UIMoreGames>(true);
            Assert.False(moreGames.gameObject.activeSelf);
            // At this point both pages are on the stack and the navigation still counts as
            // running.
            Assert.True(NavigationControllerBase.Pages.Count == 2 && EntryPointBase.NavigationController.IsNavigationRan);

            game.Do("wait 1");
            Assert.False(EntryPointBase.Loading.activeSelf);
            Assert.True(moreGames.gameObject.activeSelf);
            Assert.False(EntryPointBase.NavigationController.IsNavigationRan);
            // The order is checked: the new bundle loads before the page line, and the menu bundle
            // is unloaded only after it. Substring(10) drops each line's first ten characters, and
            // Take(4) keeps only the first four lines.
            Assert.Equal(new[] { "bundle loaded: more_games", "page: MoreGamesPage", "bundle unloaded: menu", "event: Start More Games page" },
                game.Since(mark).Select(l => l.Substring(10)).Take(4));
        }

        [Fact]
        public void EscapeLeavesMoreGamesThroughTheLoadingPage()
        {
            var game = new TestHost();
            // wait 2 lets the opening finish, so escape starts from MoreGamesPage fully shown.
            game.Do("open MoreGamesPage", "wait 2", "key escape");
            var moreGames = Page("MoreGamesPage").GetComponentInChildren<UIMoreGames>(true);
            Assert.False(moreGames.gameObject.activeSelf);
            Assert.True(EntryPointBase.Loading.activeSelf);
            game.Do("wait 1.5");
            Assert.True(Page("StartMenuPage").activeSelf);
            Assert.False(Page("MoreGamesPage").activeSelf);
            // After the way back the stack is down to one page, and the more_games bundle has been
            // unloaded.
            Assert.Single(NavigationControllerBase.Pages);
            Assert.True(game.Saw("bundle unloaded: more_games"));
        }

        [Fact]
        public void FullVersionPageScrollsBackAndBuyingStaysUnpaid()
        {
            var game = new TestHost();
            // The buy request is logged, but IsFullVersion stays false.
            game.Do("open GetFullVersionPage", "wait 1.5", "tap GetFullVersionButton");
            Assert.True(game.Saw("buy: full version"));
            Assert.False(game.App.IsFullVersion);

            // Going back scrolls instead of using the loading screen. Right after the tap both
            // pages are active, and the page sits part-way across, with x strictly between 1 and
            // Screen.width - 1.
            game.Do("tap GoBackButton");
            var fullVersion = Page("GetFullVersionPage");
            Assert.True(fullVersion.activeSelf && Page("StartMenuPage").activeSelf);
            Assert.False(EntryPointBase.Loading.activeSelf);
            Assert.InRange(fullVersion.transform.localPosition.x, 1, Screen.width - 1);
            // After 0.3 s the scroll has ended: the page is hidden and its position is reset to
            // zero.
            game.Do("wait 0.3");
            Assert.False(fullVersion.activeSelf);
            Assert.Equal(Vector3.zero, fullVersion.transform.localPosition);
            Assert.Single(NavigationControllerBase.Pages);
            Assert.True(Engine.Find("FullVersionButton").activeSelf);
            // After the scroll LoadTypeBase reads LoadingPage again.
            Assert.Equal(EntryPointBase.LoadPage.LoadingPage, game.App.LoadTypeBase);
        }

        [Fact]
        public void LoadingScreenShowsOneOfItsTwoSetsAtRandom()
        {
            var game = new TestHost();
            // seen[0] marks a show of the fishes set and seen[1] a show of the other set. The
            // eight alternating opens and escapes give eight shows, and both flags must end up
            // set.
            var seen = new bool[2];
            for (var i = 0; i < 8; i++)
            {
                game.Do(i % 2 == 0 ? "open MoreGamesPage" : "key escape");
                seen[Engine.Find("LoadingFishes").activeSelf ? 0 : 1] = true;
                Assert.NotEqual(Engine.Find("LoadingFishes").activeSelf, Engine.Find("LoadingTurtle").activeSelf);
                // wait 2 lets each navigation finish before the next one starts.
                game.Do("wait 2");
            }
            Assert.True(seen[0] && seen[1]);
        }

        [Fact]
        public void PagesWithNoLoadingRuleLoadNoBundles()
        {
            var game = new TestHost();
            var loader = game.App.GetComponent<letters.Scripts.StreamingAssetsLoader>();
            // Init runs again after the edit so the loader works from the shortened rule list.
            loader.Rules.RemoveAll(r => r.Page.name == "StartMenuPage" || r.Page.name == "MoreGamesPage");
            loader.Init();
            var mark = game.Lines.Count;
            game.Do("open MoreGamesPage", "wait 2", "key escape", "wait 2", "open NamingPage", "wait 2");
            // Contains("bundle") matches both loaded and unloaded lines. The single expected line
            // therefore also shows that no bundle was unloaded during these visits.
            Assert.Equal(new[] { "bundle loaded: naming" },
                game.Since(mark).Where(l => l.Contains("bundle")).Select(l => l.Substring(10)));
            Assert.True(Page("NamingPage").activeSelf && !Page("StartMenuPage").activeSelf);
            game.NoErrors();
        }

        [Fact]
        public void AnExerciseLoadsNoBundlesOfTheModuleBesideThePagesOwn()
        {
            var game = new TestHost();
            var mark = game.Lines.Count;
            // The second word names the exercise manager. Only the page's own naming bundle may be
            // loaded.
            game.Do("open NamingPage ModularioNaming");
            Assert.Equal(new[] { "bundle loaded: naming" }, game.Since(mark).Where(l => l.Contains("bundle loaded")).Select(l => l.Substring(10)));
            game.NoErrors();
        }
    }
}
