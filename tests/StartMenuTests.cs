using Xunit;

namespace tests
{
    public class StartMenuTests
    {
        [Fact]
        public void StartShowsTheStartMenuWithMusicAndSea()
        {
            var game = new TestHost();
            Assert.True(game.Saw("page: StartMenuPage"));
            Assert.True(game.Saw("sound: Sounds/BackgroundMusic/MenuSound"));
            Assert.True(game.Saw("sound: Sounds/BackgroundEffects/sea_ambience"));
            game.NoErrors();
        }
    }
}
