using System.IO;
using PreviewLabs;
using UnityEngine;
using Xunit;

public class StartupTests
{
    [Fact]
    public void TheGameStartsAndReachesTheTitle()
    {
        TestGame.Start();
        Assert.True(CoreStuff.Instance.GameReady);
        Assert.Equal("Title", GameManager.LoadedLevel);
    }
}
