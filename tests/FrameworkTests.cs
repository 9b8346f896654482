/*
 * Checks rules shared by every page through the start menu and one activity. Back closes popups
 * from the top, a lockable button drops a repeated tap until it unlocks, and music switched off
 * stays off in an activity while its ambience still plays.
 */
using System.Linq;
using Assets.FenvilorLib.Unity3D.Pages;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace tests
{
    // Rules of the framework that every page rests on, through the start menu and an activity.
    public class FrameworkTests
    {
        [Fact]
        public void BackClosesTheTopPopupFirst()
        {
            var game = new TestHost();
            // The first Back closes the baby-mode popup and uncovers the promo popup below it. The
            // second closes that too and leaves the start menu as the last page.
            game.Do("tap BabyModeButton", "wait 1", "key escape", "wait 1");
            Assert.Null(Engine.Find("BabyModePopupYes"));
            Assert.NotNull(Engine.Find("BabyModePromoPopupYes"));
            game.Do("key escape", "wait 1");
            Assert.Null(Engine.Find("BabyModePromoPopupYes"));
            Assert.Equal("StartMenuPage", NavigationControllerBase.Pages.Last().name);
        }

        [Fact]
        public void ALockableButtonIgnoresASecondTapWhileLocked()
        {
            var game = new TestHost(() =>
            {
                PlayerPrefs.SetInt("LaunchCount", 2);
                PlayerPrefs.SetString("FirstLaunch", "0");
            });
            game.Do("tap RateUsButton", "tap RateUsButton");
            Assert.Single(game.Lines, l => l.Contains("rate app"));
            // Half a second later the lock is gone and the tap counts again.
            game.Do("wait 0.5", "tap RateUsButton");
            Assert.Equal(2, game.Lines.Count(l => l.Contains("rate app")));
        }

        [Fact]
        public void MusicTurnedOffStaysOffInTheActivities()
        {
            var game = new TestHost(() => PlayerPrefs.SetInt("MusicEnabled", 0));
            game.Do("open DolphinPage", "wait 2");
            Assert.False(game.Saw("BackgroundMusic"));
            Assert.True(game.Saw("sound: Sounds/BackgroundEffects/underwater_ambience"));
        }
    }
}
