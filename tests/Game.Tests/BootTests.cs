/*
 * Boots the game through the host and checks the loading chain end to end: a finished load with no
 * logged errors, a Play button that ignores presses until loading is done, and a new player's
 * locale taken from the device language.
 */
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

        [Fact]
        public void PlayTakesNoPressUntilTheGameHasLoaded()
        {
            // Boots without waiting for loading, so the first press lands while the game is still
            // loading.
            Play.Boot(waitForLoad: false);
            GameHost.RunFrames(1);
            GameHost.Do(GameButton.ButtonActions.StartGame, "GameLoader/LoadingScreen/BottomPart/Part/PlayButton");
            Assert.False(Main.StartGameButtonPressed);

            // Steps one frame at a time for at most 600 frames and stops as soon as loading
            // reports done, so a load that never ends leaves the loop and fails the next
            // assertion.
            for (int i = 0; i < 600 && !Main.GameLoaded; i++) GameHost.RunFrames(1);
            GameHost.Do(GameButton.ButtonActions.StartGame, "GameLoader/LoadingScreen/BottomPart/Part/PlayButton");
            Assert.True(Main.StartGameButtonPressed);
            Assert.Empty(UnityEngine.Debug.Errors);
        }

        [Fact]
        public void ANewPlayerTakesTheDevicesLanguageAsUnityOrElseAndroidNamesIt()
        {
            Play.Boot(language: "ru");
            Assert.Equal(Localization.Locales.ru, Main.PlayerState.Locale);
            // Unity names no system language for Malay: the Android locale's language is asked.
            Play.Boot(language: "ms-MY");
            Assert.Equal(Localization.Locales.ms, Main.PlayerState.Locale);
        }
    }
}
