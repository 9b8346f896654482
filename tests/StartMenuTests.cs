/*
 * Starts the game through TestHost and checks the start menu. It covers launch counting, the
 * first-launch promo, the links hidden early on, the music and baby mode buttons, and the buttons
 * that ask the native plugin. LaterLaunch writes prefs in the TestHost callback, so a run begins
 * as a second launch four hours after the first. Some tests call Start again on the same host to
 * show a choice is kept. Another rebuilds the scene with Engine.Reset and Scene.Build to change an
 * option before it runs.
 */
using System;
using System.Globalization;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.MoreGames;
using Assets.FenvilorLib.Unity3D.NGUI.FullVersionHelper;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace tests
{
    public class StartMenuTests
    {
        // A later launch, four hours after the first: the promo and the three-hour rule are past.
        private static void LaterLaunch()
        {
            PlayerPrefs.SetInt("LaunchCount", 2);
            // Ticks are stored as invariant-culture text. Four hours back puts the first launch
            // past three hours, and LaunchCount 2 makes this run a later launch.
            PlayerPrefs.SetString("FirstLaunch", DateTime.Now.AddHours(-4).Ticks.ToString(CultureInfo.InvariantCulture));
        }

        private static bool Shown(string name)
        {
            var go = Engine.Find(name);
            // Engine.Find can return null, as for a popup removed by a tap, and that counts as not
            // shown.
            return go != null && go.activeInHierarchy;
        }

        [Fact]
        public void StartShowsTheStartMenuWithMusicAndSeaAndCountsTheLaunch()
        {
            var game = new TestHost();
            Assert.True(game.Saw("bundle loaded: menu"));
            Assert.True(game.Saw("page: StartMenuPage"));
            Assert.True(game.Saw("sound: Sounds/BackgroundMusic/MenuSound"));
            Assert.True(game.Saw("sound: Sounds/BackgroundEffects/sea_ambience"));
            Assert.Equal(1, game.App.AppOptions.LaunchCount);
            Assert.NotNull(EntryPointBase.Loading.GetComponent<letters.Scripts.SpineLoadingScreen>());
            // PrefixLanguage is "_USA" only under the en-US culture and empty otherwise.
            Assert.Equal(CultureInfo.CurrentCulture.Name == "en-US" ? "_USA" : "", game.App.PrefixLanguage);
            game.NoErrors();
        }

        [Fact]
        public void FirstLaunchShowsThePromoAndHidesTheLinksForThreeHours()
        {
            var game = new TestHost();
            Assert.True(game.App.ShowBabyModePromo);
            Assert.False(Shown("RateUsButton") || Shown("NextStepButton") || Shown("MoreGamesButton"));
            Assert.True(Shown("FullVersionButton"));
            game.Do("tap BabyModePromoPopupYes", "wait 1");
            Assert.False(Shown("BabyModePromoPopupYes"));
            game.Do("tap FullVersionButton", "wait 2");
            Assert.True(game.Saw("page: GetFullVersionPage"));

            // A second host, started with LaterLaunch, shows no promo and shows all three links.
            var later = new TestHost(LaterLaunch);
            Assert.False(Shown("BabyModePromoPopupYes"));
            Assert.True(Shown("RateUsButton") && Shown("NextStepButton") && Shown("MoreGamesButton"));
            later.Do("tap MoreGamesButton", "wait 2");
            Assert.True(later.Saw("page: MoreGamesPage"));
        }

        [Fact]
        public void WithoutExternalLinksOrWhenPaidTheirButtonsHide()
        {
            var game = new TestHost(() => FullVersionHelperBase.SetPaidForTest(true));
            Assert.False(Shown("FullVersionButton"));
            // A fresh scene whose ShowExternalLinks is set false before Engine.Run(1); neither the
            // full version nor the rate button shows.
            Engine.Reset();
            var app = example.Scene.Build();
            app.ShowExternalLinks = false;
            Engine.Run(1);
            Assert.False(Shown("FullVersionButton") || Shown("RateUsButton"));
        }

        [Fact]
        public void MusicButtonTurnsMusicOffAndOnAndTheChoiceIsKept()
        {
            var game = new TestHost(LaterLaunch);
            var texture = Engine.Find("MusicButtonTexture").GetComponent<UITexture>();
            game.Do("tap MusicButton");
            Assert.False(game.App.AppOptions.MusicEnabled);
            Assert.Equal("cut_music_2", texture.mainTexture.name);

            // The mark comes before Start, so Since also covers the restart: with music off no
            // MenuSound plays, and tapping again starts it.
            var mark = game.Lines.Count;
            game.Start();
            Assert.DoesNotContain(game.Since(mark), l => l.Contains("MenuSound"));
            game.Do("tap MusicButton");
            Assert.Contains(game.Since(mark), l => l.Contains("sound: Sounds/BackgroundMusic/MenuSound"));
            Assert.Equal("cut_music_1", Engine.Find("MusicButtonTexture").GetComponent<UITexture>().mainTexture.name);
        }

        [Fact]
        public void BabyModePopupSwitchesBabyModeOrCancels()
        {
            var game = new TestHost(LaterLaunch);
            var texture = Engine.Find("BabyModeTexture").GetComponent<UITexture>();
            // Cancel leaves baby mode off and closes the popup.
            game.Do("tap BabyModeButton", "wait 1", "tap BabyModePopupCancel", "wait 1");
            Assert.False(game.App.AppOptions.IsBabyMode);
            Assert.False(Shown("BabyModePopupYes"));

            game.Do("tap BabyModeButton", "wait 1");
            Assert.Equal("info_button_on", Engine.Find("BabyModePopupYes").GetComponent<UISprite>().spriteName);
            game.Do("tap BabyModePopupYes");
            Assert.True(game.App.AppOptions.IsBabyMode);
            Assert.True(game.Saw("event: baby_mode_turned_on"));
            // The texture reads button_off_1 right after the tap and button_on_1 after 0.5 s. A
            // restart keeps baby mode on.
            Assert.Equal("button_off_1", texture.mainTexture.name);
            game.Do("wait 0.5");
            Assert.Equal("button_on_1", texture.mainTexture.name);
            game.Start();
            Assert.True(game.App.AppOptions.IsBabyMode);
        }

        [Fact]
        public void RateUsAndNextStepAskTheNativePlugin()
        {
            var game = new TestHost(LaterLaunch);
            game.Do("tap RateUsButton");
            Assert.True(game.Saw("rate app"));
            // Cancel closes the popup without any show-app line; Yes logs "show app: phonics" and
            // closes it.
            game.Do("tap NextStepButton", "wait 1", "tap NextStepPopupCancel", "wait 1");
            Assert.False(Shown("NextStepPopupYes"));
            game.Do("tap NextStepButton", "wait 1", "tap NextStepPopupYes", "wait 1");
            Assert.True(game.Saw("show app: phonics"));
            Assert.False(Shown("NextStepPopupYes"));
        }

        [Fact]
        public void NewsPopupOpensWhenTheNewsHelperNeedsIt()
        {
            // NewsForTest is set before start, and the news line carries that text.
            var game = new TestHost(() => NewsHelper.NewsForTest = "a new game");
            Assert.True(game.Saw("news: a new game"));
        }
    }
}
