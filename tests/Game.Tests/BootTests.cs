using Assets.Scripts;
using Host;
using Xunit;

namespace Game.Tests
{
    public class BootTests
    {
        [Fact]
        public void GameLoaderRunsTheLoadChainToTheUnlockedPlayButton()
        {
            Play.Boot();

            Assert.True(Main.GameLoaded);
            Assert.Empty(UnityEngine.Debug.Errors);
            Assert.True(GameHost.Find("GameLoader/LoadingScreen/BottomPart/Part/PlayButton").GetComponent<GameButton>().IsHighlighted);
            Assert.False(GameHost.Find("GameLoader/LoadingScreen/TopPart/Part/LoadProgress").gameObject.activeSelf);
            Assert.True(Main.MusicObject.transform.Find("0").GetComponent<UnityEngine.AudioSource>().isPlaying);
        }
    }
}
