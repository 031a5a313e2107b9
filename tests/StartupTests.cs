/*
 * Boots without running a frame, steps up to 60 frames until the game is ready, then checks that
 * it is still in GameInitializer with no player in game and that 30 more frames reach Title.
 */
using Xunit;

public class StartupTests
{
    [Fact]
    public void TheFirstLevelIsNotInGameOnceReadyAndGoesOnToTheTitle()
    {
        TestGame.Boot();
        for (int i = 0; i < 60 && !CoreStuff.Instance.GameReady; i++)
        {
            TestGame.Frames(1);
        }
        Assert.Equal("GameInitializer", GameManager.LoadedLevel);
        Assert.False(CoreStuff.Instance.PlayerInGame);
        TestGame.Frames(30);
        Assert.Equal("Title", GameManager.LoadedLevel);
    }
}
