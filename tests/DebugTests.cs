/*
 * Exercises the debug key shortcuts and the OTDebug panel. Keys act only when Debug.isDebugBuild
 * is set and RightShift is held with them; panel actions are triggered by SendMessage on the
 * OTDebug object after filling its text fields. A level started alone, here Combat, gets a fixed
 * test party that the panel's party actions then change. Each helper runs one frame so the game
 * reacts before the assertions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DebugTests
{
    /// <summary>
    /// Holds the debug key with RightShift for a frame.
    /// </summary>
    static void Press(KeyCode key)
    {
        Engine.PressKeys(KeyCode.RightShift, key);
        TestGame.Frames(1);
    }

    /// <summary>
    /// Fills the named text field first when one is given, then calls the handler by name on
    /// OTDebug and runs a frame for it to act.
    /// </summary>
    static void Send(string method, string field = null, string text = null)
    {
        if (field != null)
        {
            TestGame.Find<UITextField>(field).Text = text;
        }
        GameObject.Find("OTDebug").SendMessage(method, null);
        TestGame.Frames(1);
    }

    [Fact]
    public void TheKeysWorkInADebugBuildWithRightShiftOnly()
    {
        TestGame.Start();
        // B is pressed twice before it counts: once with RightShift before the build flag is set,
        // once without RightShift after; only the third press, with both, grants the expansions.
        Press(KeyCode.B);
        Assert.False(Stats.bOwnsEndlessExpansion);
        Debug.isDebugBuild = true;
        Engine.PressKeys(KeyCode.B);
        TestGame.Frames(1);
        Assert.False(Stats.bOwnsEndlessExpansion);

        Press(KeyCode.B);
        Assert.True(Stats.bOwnsEndlessExpansion && Stats.bOwnsFinalCut);
        Press(KeyCode.A);
        Assert.True(Stats.skinUnlocks[(int)eSkin.TheStranger] && Stats.carUnlocks[(int)eCar.UFO]);
        Press(KeyCode.T);
        // T sets one tombstone per epitaph, so the count of true entries equals Epitaph.Count.
        Assert.Equal(Epitaphs.Instance.Epitaph.Count, Stats.Tombstones.Count(t => t));
        Press(KeyCode.Y);
        Assert.True(GameManager.DebugDisplay.activeSelf);
        TestGame.Load("Combat");
        Press(KeyCode.G);
        Assert.True(LevelManager.getInstance()._Player.GetComponent<Player>().godMode);
        Assert.True(LevelManager.getInstance()._Player2Corgi.GetComponent<PlayerTwoCorgi>().godMode);
    }

    [Fact]
    public void ThePanelsNumberFieldsSetSuppliesAndANonNumberLeavesTheStat()
    {
        TestGame.Start();
        Debug.isDebugBuild = true;
        Press(KeyCode.Y);
        Send("SetAmmo", "statField", "77");
        Send("SetFuel", "statField", "2.5");
        Assert.Equal(77, Stats.Ammo);
        Assert.Equal(2.5f, Stats.Fuel);
        // "lots" does not parse as a number, so Ammo keeps 77.
        Send("SetAmmo", "statField", "lots");
        Assert.Equal(77, Stats.Ammo);
    }

    [Fact]
    public void FakeStartGivesALevelStartedAloneATestPartyThatThePanelActsOn()
    {
        TestGame.Start();
        Debug.isDebugBuild = true;
        TestGame.Load("Combat");
        // Skip(1) leaves out slot 0; the four names are the test party, with ammo 200 and
        // difficulty 2.
        Assert.Equal(new[] { "Nathan", "Jak", "Ellie", "MAN-BAT" }, Stats.players.Skip(1).Select(p => p.playerName));
        Assert.Equal(200, Stats.Ammo);
        Assert.Equal(2, Stats.Difficulty);

        Press(KeyCode.Y);
        Send("PartyPanel");
        // p2 selects party slot 1 (Nathan), which the later SetHealth, Incap, Infect and Kill act
        // on.
        Send("p2");
        Assert.Equal("Nathan", TestGame.Find<SpriteText>("DebugDisplay").Text);
        Send("SetHealth", "partyField", "40");
        Assert.Equal(40, Stats.players[1].health);
        Send("Incap");
        Assert.Equal(eCondition.PassedOut, Stats.players[1].condition);
        Send("Infect");
        Send("Kill");
        Assert.True(Stats.players[1].infected && Stats.players[1].condition == eCondition.Dead);
    }

    [Fact]
    public void ATemplateLaunchedFromThePanelReachesCombatAndAWinReturns()
    {
        TestGame.Start();
        Debug.isDebugBuild = true;
        Press(KeyCode.Y);
        Send("LoadChase");
        TestGame.Frames(30);
        Assert.Equal("Combat", Application.loadedLevelName);
        Assert.Equal("ChaseTemplate", TestGame.Find<SpriteText>("Encounter").Text);
        // Launching the template hides the debug display, so Y is pressed again before WinCombat.
        Assert.False(GameManager.DebugDisplay.activeSelf);

        Press(KeyCode.Y);
        Send("WinCombat");
        TestGame.Frames(30);
        Assert.Equal("Title", Application.loadedLevelName);
    }

    [Fact]
    public void TheStageKeysAndTravelButtonsPutTheCarJustOutsideAStage()
    {
        Journey.Road();
        Debug.isDebugBuild = true;
        // Alpha3 places the car 30 miles short of landmark 7, at 1710 total miles, with only
        // landmark 6 visited; the panel's Travel9 does the same for landmark 20 at 5660 miles.
        Press(KeyCode.Alpha3);
        Assert.Equal(new[] { 6 }, Stats.VisitedLandmarks);
        Assert.Equal(7, (int)Stats.CurrentDestination.landmarkID);
        Assert.Equal(1710, Stats.TotalDistance);
        Assert.Equal(30, GPS.Instance.DistanceToLandmark());

        Press(KeyCode.Y);
        Send("Travel9");
        Assert.Equal(20, (int)Stats.CurrentDestination.landmarkID);
        Assert.Equal(5660, Stats.TotalDistance);
        Assert.Equal(30, GPS.Instance.DistanceToLandmark());
    }
}
