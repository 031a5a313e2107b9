/*
 * Drives the title panels by pressing named UIButtons and calling panel methods, then checks which
 * objects are present, the texts shown, and the state in Stats and GameManager. Tests that check
 * persistence restart on the folder returned by TestGame.Start. Purchases go through TestGame.Buy,
 * so expansion-only buttons and help topics are checked both owned and unowned. A resolution
 * change, the 3D toggle and a shrinking sprite are also followed frame by frame.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The title screens and GameManager's persistent panels, through their buttons and handlers.
/// </summary>
public class TitleTests
{
    /// <summary>
    /// One frame runs after the press so panel changes are in place before the next check.
    /// </summary>
    static void Press(string name)
    {
        TestGame.Find<UIButton>(name).Press();
        TestGame.Frames(1);
    }

    /// <summary>
    /// GameObject.Find skips inactive objects, so this also tells whether a panel is showing.
    /// </summary>
    static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    static string Text(string name)
    {
        return TestGame.Find<SpriteText>(name).Text;
    }

    [Fact]
    public void CoopLeadsThroughTheSkinPanelToTheCarPickWhereOnlyUnlockedCarsAreChosen()
    {
        TestGame.Start();
        Assert.True(Shown("3_TitlePanel"));
        // The debug-only button is disabled and its text greyed.
        UIButton debug = TestGame.Find<UIButton>("DisableButtonDEBUG");
        Assert.False(debug.controlIsEnabled);
        Assert.Equal(Color.gray, debug.spriteText.Color);
        Press("PanelButton_Coop");
        TestGame.Frames(1);
        Assert.False(Shown("3_TitlePanel") || Shown("CoopExplain"));
        // The coop explanation is gone, and OK leads to the car pick starting on the Station
        // Wagon.
        Press("PanelButton_OK");
        CarPickPanel car = TestGame.Find<CarPickPanel>();
        Assert.Equal("Station Wagon", Text("CarName"));

        // The next car is locked: animation 6 with its unlock hint, and no LoadNext, Help or
        // Bonus.
        car.NextCar();
        Assert.Equal("Make it to Safe Haven with all party members to unlock", Text("LockedText"));
        Assert.False(Shown("LoadNext") || Shown("Help") || Shown("Bonus"));
        Assert.Equal("6", car.carSprite.playingAnim);
        // Two steps back wrap past the first car to the UFO, whose hint is hidden as "???";
        // looking at locked cars leaves CarType on the Station Wagon.
        car.PrevCar();
        car.PrevCar();
        Assert.Equal("UFO", Text("CarName"));
        Assert.Equal("???", Text("LockedText"));
        Assert.Equal(eCar.StationWagon, Stats.CarType);

        car.NextCar();
        // Once Jaguar is unlocked, stepping to it chooses it, with its bonus text and a durability
        // bar at 0.2.
        CarTypeInfo.UnlockCar(eCar.Jaguar);
        car.NextCar();
        car.NextCar();
        Assert.Equal(eCar.Jaguar, Stats.CarType);
        Assert.Equal("Classy: More points of interest", Text("Bonus"));
        Assert.Equal(0.2f, car.durabilityBar.Value);
        Assert.True(Shown("LoadNext") && !Shown("Locked"));
        Press("Help");
        Assert.True(Shown("CarHelpPanel") && !Shown("CarPickPanel"));
        Press("PanelButton_Back");
        Assert.True(Shown("CarPickPanel"));
    }

    [Fact]
    public void AllSkullsEarnedUnlockTheClassicWhenTheCarPickOpens()
    {
        string folder = TestGame.Start();
        // Earning every active skull up to its goal does not unlock SamRami by itself; bringing in
        // the car pick does, and the unlock survives a restart.
        foreach (Skull skull in SkullInfo.Instance.ActiveSkulls)
        {
            SkullInfo.Instance.Increment(skull.type, skull.goal, true);
        }
        Assert.False(Stats.carUnlocks[(int)eCar.SamRami]);
        TestGame.Find<BetterPanelManager>("TitlePanelManager").BringIn("CarPickPanel");
        Assert.True(Stats.carUnlocks[(int)eCar.SamRami]);
        TestGame.Start(folder);
        Assert.True(Stats.carUnlocks[(int)eCar.SamRami]);
    }

    [Theory]
    [InlineData(true, "Road")]
    [InlineData(false, "Inventory")]
    public void LoadNextFadesToTheRoadInEndlessElseToTheInventory(bool endless, string level)
    {
        TestGame.Start();
        Stats.Endless = endless;
        TestGame.Find<BetterPanelManager>("TitlePanelManager").BringIn("CarPickPanel");
        TestGame.Find<CarPickPanel>().LoadNext();
        // One frame after LoadNext the fade is under way with Title still loaded; 20 more finish
        // it in Road when endless, else in Inventory.
        TestGame.Frames(1);
        Assert.True(GameManager.Transitioning());
        Assert.Equal("Title", Application.loadedLevelName);
        TestGame.Frames(20);
        Assert.False(GameManager.Transitioning());
        Assert.Equal(level, Application.loadedLevelName);
    }

    [Fact]
    public void ADifficultyIsSetAndBringsInTheSkinPanel()
    {
        TestGame.Start();
        Stats.Difficulty = 0;
        Press("PanelButton_Campaign");
        // Difficult sets difficulty 3 from 0 and swaps the difficulty panel for the skin panel.
        Press("Difficult");
        Assert.Equal(3, Stats.Difficulty);
        Assert.True(Shown("SkinPanel") && !Shown("DifficultyPanel"));
    }

    [Fact]
    public void StickModesCycleWithTheHelpTextAndAreSavedOnDoneWhileMouseOnlyIsSavedAtOnce()
    {
        string folder = TestGame.Start();
        Press("PanelButton_Options");
        TestGame.Find<Options>().Controls();
        ControlsScreen controls = TestGame.Find<ControlsScreen>();
        string[] expected = { "Single Stick (L)", "Single Stick (R)", "Shared Co-op", "Twin Stick" };
        // After the i-th toggle StickMode is (i + 1) % 4, so the labels go with modes 1, 2, 3 and
        // 0. Mode 3 hides Player2 and shows SharedText, and mode 2's help tells P1 to use the
        // right stick.
        for (int i = 0; i < 4; i++)
        {
            controls.ToggleController();
            Assert.Equal((i + 1) % 4, Stats.StickMode);
            Assert.Equal(expected[i], controls.controllerBtn.Text);
            Assert.Equal(i != 2, Shown("Player2"));
            Assert.Equal(i == 2, Shown("SharedText"));
            Assert.Equal(i == 1 ? "P1, Use right stick to move" : "P1, Use left stick to move.", Text("HelpText").Split('\n')[0]);
        }
        // StickMode2 steps through 1, 2 and 0; its third label is Twin Stick, skipping Shared
        // Co-op.
        for (int i = 0; i < 3; i++)
        {
            controls.ToggleController2();
            Assert.Equal((i + 1) % 3, Stats.StickMode2);
            Assert.Equal(expected[i == 2 ? 3 : i], controls.controllerBtn2.Text);
        }

        // This toggle takes StickMode from 0 to 1 but is not confirmed by Done, so it reads 0
        // after the restart, while the Mouse Only change from ToggleControls is saved at once.
        controls.ToggleController();
        controls.ToggleControls();
        Assert.Equal("Mouse Only", controls.keyboardBtn.Text);
        TestGame.Start(folder);
        Assert.True(Stats.MouseOnly);
        Assert.Equal(0, Stats.StickMode);

        // Done saves the mode: one toggle from 0 followed by Done gives 1 after the restart, and
        // closes controls back to options.
        GameManager.controls.SetActive(true);
        TestGame.Find<ControlsScreen>().ToggleController();
        TestGame.Find<ControlsScreen>().Done();
        Assert.True(GameManager.options.activeSelf && !GameManager.controls.activeSelf);
        TestGame.Start(folder);
        Assert.Equal(1, Stats.StickMode);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ExtrasButtonsFollowTheExpansionOwned(bool owned)
    {
        TestGame.Start();
        // Owning the expansion enables Skull, whites Clement's Quest and disables Restore;
        // unowned, the reverse. ClementsQuest loads the Fuck level only when owned, and otherwise
        // Title stays the last level.
        if (owned)
        {
            TestGame.Buy(IAPManager.EProductNames.IAP_Endless);
        }
        Press("PanelButton_Extras");
        Assert.Equal(owned, TestGame.Find<UIButton>("Skull").controlIsEnabled);
        Assert.Equal(!owned, TestGame.Find<UIButton>("Restore").controlIsEnabled);
        Assert.Equal(owned ? Color.white : Color.gray, TestGame.Find<UIButton>("ClementsQuest").spriteText.Color);
        Press("Skull");
        Assert.Equal(owned, GameManager.skullPanel.activeSelf);
        Press("ClementsQuest");
        Assert.Equal(owned ? "Fuck" : "Title", GameManager.LastLevel);
    }

    [Fact]
    public void HalloweenUnlocksWithMarathonProgressAndIsSavedAndTheOtherExtrasOpenTheirScreens()
    {
        string folder = TestGame.Start();
        Press("PanelButton_Extras");
        // With no Marathon progress the toggle shows the unlock notice and leaves Halloween off;
        // after one increment, reopening Extras drops the notice and the toggle enables it.
        Press("HalloweenToggle");
        Assert.False(Stats.Halloween);
        Assert.True(Shown("HalloweenUnlock"));
        CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_Marathon);
        Press("PanelButton_Back");
        Press("PanelButton_Extras");
        Assert.False(Shown("HalloweenUnlock"));
        Press("HalloweenToggle");
        Assert.Equal("Enabled", Text("HalloweenStatus"));

        Press("Achievements");
        Press("Tombstones");
        // Achievements and Tombstones each open their panel, and the tombstone panel's back button
        // closes it.
        Assert.True(GameManager.achievementPanel.activeSelf && GameManager.tombstonePanel.activeSelf);
        Press("PanelButton_TombstonePanel");
        Assert.False(GameManager.tombstonePanel.activeSelf);
        // Restore opens the item popup with its restoring text, which Close removes.
        Press("Restore");
        Assert.Equal("Restoring purchases...", Text("PopupDesc"));
        Press("Close");
        Assert.False(Shown("ItemPopup"));
        Press("Credits");
        // Credits makes Credits the last level; after the restart, Halloween is still on and its
        // sprite plays.
        Assert.Equal("Credits", GameManager.LastLevel);

        TestGame.Start(folder);
        Assert.True(Stats.Halloween);
        Assert.Equal("Halloween", TestGame.Find<PackedSprite>("Halloween").playingAnim);
    }

    [Fact]
    public void HighScoreShowsTheLocalTablesAndTheOnlineFailureThenReturnsToExtras()
    {
        TestGame.Start();
        // Filling slot 0 of Easy and slot 1 of Normal shows "---" for an empty name and 0 for an
        // empty score.
        Stats.EasyNames[0] = "Ann";
        Stats.EasyScores[0] = 500;
        Stats.NormalNames[1] = "Bob";
        Press("PanelButton_Extras");
        Press("Leaderboards");
        Assert.False(Shown("TitlePanelManager"));
        Assert.Equal("Local Easy Top 10", Text("ScoreTitle"));
        Assert.StartsWith("Ann\n---\n", Text("Names"));
        Assert.StartsWith("500\n0\n", Text("Scores"));
        Assert.Equal("Google Play", Text("OnlineButton"));

        Press("ModeToggle");
        // Endless is disabled in the mode choice; Medium picks the Normal tables and closes the
        // choice.
        Assert.False(TestGame.Find<UIButton>("Endless").controlIsEnabled);
        Press("Medium");
        Assert.False(Shown("ModeSelect"));
        Assert.StartsWith("---\nBob\n", Text("Names"));

        HighScore scores = HighScore.Instance;
        // Fetching online scores fails at once here, so the range stays 1 - 10, ForwardTen is
        // disabled, and BackTen from the first page keeps the same range.
        scores.Online();
        TestGame.Frames(10);
        Assert.Equal("Online Normal\n1 - 10", Text("ScoreTitle"));
        Assert.Equal("GetScores failed immediately. In game leaderboards aren't used on Android!", Text("Message"));
        Assert.False(TestGame.Find<UIButton>("ForwardTen").controlIsEnabled);
        scores.BackTen();
        TestGame.Frames(10);
        Assert.StartsWith("GetScores failed", Text("Message"));
        Assert.Equal("Online Normal\n1 - 10", Text("ScoreTitle"));

        Press("Back");
        // Back leaves the high scores for Extras.
        Assert.True(Shown("Extras") && !Shown("HighScore"));
    }

    [Fact]
    public void SlidersSetTheVolumesEveryStepAndDoneSavesThemWithTheTwitterToggle()
    {
        string folder = TestGame.Start();
        Press("PanelButton_Options");
        TestGame.Frames(2);
        Options options = TestGame.Find<Options>();
        Assert.Same(AudioManager.Instance, options.am);
        // The Music slider is set by console command and the SFX slider through its Value; each
        // volume follows on the next frame.
        Program.Command("type Music 0.25");
        options.sfxSlider.Value = 0.5f;
        TestGame.Frames(1);
        Assert.Equal(0.25f, AudioManager.Instance.music.volume);
        Assert.Equal(0.5f, AudioManager.Instance.sfx.volume);
        options.ToggleTwitter();
        Assert.Equal("Disabled", Text("TwitterButton"));
        options.Done();
        // Done closes options without bringing up the pause menu, and its save brings both volumes
        // and the Twitter toggle back after the restart.
        Assert.False(GameManager.options.activeSelf || GameManager.pauseMenu.activeSelf);

        TestGame.Start(folder);
        Assert.Equal(0.25f, AudioManager.Instance.musicVolume);
        Assert.Equal(0.5f, AudioManager.Instance.sfx.volume);
        Assert.False(Stats.Twitter);
    }

    [Fact]
    public void ResolutionsWrapAnUnkeptChangeRevertsAndBackAfterAKeptOneRestartsAtTheTitle()
    {
        TestGame.Start();
        GameObject titleManager = GameObject.Find("TitlePanelManager");
        Press("PanelButton_Options");
        Options options = TestGame.Find<Options>();
        options.Visuals();
        // The list wraps both ways: two steps smaller from 1024 x 768 reach 1920 x 1080, and one
        // step larger from there gives 800 x 600.
        Assert.Equal("1024 x 768", Text("Resolution"));
        options.SmallerRes();
        options.SmallerRes();
        Assert.Equal("1920 x 1080", Text("Resolution"));
        options.LargerRes();
        Assert.Equal("800 x 600", Text("Resolution"));
        options.SmallerRes();
        // Applying 1920 starts a countdown from 20; 22 × 30 frames without KeepRes revert the
        // width to 1024 and close the keep popup.
        options.ApplyRes();
        TestGame.Frames(1);
        Assert.Equal(1920, Screen.width);
        Assert.EndsWith("\n20...", Text("KeepText"));
        TestGame.Frames(22 * 30);
        Assert.Equal(1024, Screen.width);
        Assert.False(Shown("KeepPopup"));

        // Kept with KeepRes, the 800 width stays through the same wait.
        options.LargerRes();
        options.ApplyRes();
        options.KeepRes();
        TestGame.Frames(22 * 30);
        Assert.Equal(800, Screen.width);
        // Back reloads the title: the earlier TitlePanelManager object compares equal to null once
        // destroyed, a new one is found, and options are hidden.
        options.Back();
        TestGame.Frames(2);
        Assert.True(titleManager == null && Shown("TitlePanelManager"));
        Assert.False(GameManager.options.activeSelf);
    }

    [Fact]
    public void Toggle3DBuildsAndRemovesTheRoomAndSetsVR()
    {
        TestGame.Start();
        GameManager.options.SetActive(true);
        Options options = TestGame.Find<Options>();
        // Turning 3D on enables VR, adds a Room child and renders the main camera into the
        // options' render texture; turning it off disables VR and hides the 3D world, and the Room
        // is gone after a frame.
        options.Toggle3D();
        Assert.True(UnityEngine.VR.VRSettings.enabled && GameManager.b3DMode);
        Assert.NotNull(options.ThreeDeeWorld.transform.FindChild("Room"));
        Assert.Same(options.renderTexture, GameManager.MainCamera.targetTexture);
        options.Toggle3D();
        TestGame.Frames(1);
        Assert.False(UnityEngine.VR.VRSettings.enabled || options.ThreeDeeWorld.activeSelf);
        Assert.Null(options.ThreeDeeWorld.transform.FindChild("Room"));
    }

    /// <summary>
    /// Each case sets the purchase, control type, stick mode, mouse-only and endless flags and
    /// checks part of the topic's InfoText. The Final Cut adds the radiation wording and the medkit
    /// note, controller text differs between stick modes 2 and 3, and mouse text between mouse-only
    /// and not.
    /// </summary>
    [Theory]
    [InlineData("Driver", false, ControlType.Mobile, 0, false, false, "harmed in combat.\n")]
    [InlineData("Driver", true, ControlType.Mobile, 0, false, false, "harmed in combat and from radiation.")]
    [InlineData("Medkits", true, ControlType.Mobile, 0, false, false, "They also reduce rad sickness and can revive")]
    [InlineData("Combat", false, ControlType.Mobile, 0, false, false, "Tap to move.\n\nTap on the enemy")]
    [InlineData("Combat", false, ControlType.Controller, 2, false, false, "Use right stick to move\n\nPress any button to start aiming. Aim with the right stick")]
    [InlineData("Combat", false, ControlType.Controller, 3, false, false, "Use left stick to move.\n\nPull back with the left stick to start aiming. Press the L button")]
    [InlineData("Combat", false, ControlType.Mouse, 0, true, false, "Click to move.")]
    [InlineData("Combat", false, ControlType.Mouse, 0, false, false, "Use WASD")]
    [InlineData("Scoring", false, ControlType.Mobile, 0, false, true, "Endless mode is not about distance")]
    [InlineData("Scoring", false, ControlType.Mobile, 0, false, false, "Your Campaign mode score")]
    public void HelpTextsFollowTheState(string topic, bool finalCut, ControlType control, int stick, bool mouseOnly, bool endless, string expected)
    {
        TestGame.Start();
        if (finalCut)
        {
            TestGame.Buy(IAPManager.EProductNames.IAP_FinalCut);
        }
        ControllerProfiles.getInstance().ControllerType = control;
        Stats.StickMode = stick;
        Stats.MouseOnly = mouseOnly;
        Stats.Endless = endless;
        Press("PanelButton_Help");
        // SendMessage calls the HelpPanel method named by the topic.
        TestGame.Find<HelpPanel>().gameObject.SendMessage(topic, null);
        Assert.Contains(expected, Text("InfoText"));
    }

    [Fact]
    public void HelpMenusReturnWhereTheyCameFromShowExpansionTopicsAndCloseToThePauseMenu()
    {
        TestGame.Start();
        Press("PanelButton_Help");
        HelpPanel help = TestGame.Find<HelpPanel>();
        // Each menu replaces the one before; ReturnInfo goes back to the menu the info was opened
        // from, HealthMenu or ResourcesMenu.
        help.Health();
        Assert.True(Shown("HealthMenu") && !Shown("HelpMenu") && !Shown("Radiation"));
        help.Driver();
        Assert.True(Shown("InfoPanel") && !Shown("HealthMenu"));
        help.ReturnInfo();
        Assert.True(Shown("HealthMenu") && !Shown("InfoPanel"));
        help.Resources();
        help.Saving();
        Assert.Equal("The game saves automatically every time anything happens.", Text("InfoText"));
        help.ReturnInfo();
        Assert.True(Shown("ResourcesMenu"));

        // After the expansion is bought, reopened menus show the Coop and Radiation entries.
        TestGame.Buy(IAPManager.EProductNames.IAP_Endless);
        help.Help();
        Assert.True(Shown("Coop"));
        help.Health();
        Assert.True(Shown("Radiation"));
        // CloseHelp returns to the pause menu, and its help button opens the help menu again.
        help.CloseHelp();
        Assert.True(GameManager.pauseMenu.activeSelf && !GameManager.helpMenu.activeSelf);
        Press("PanelButton_PauseHelp");
        Assert.True(GameManager.helpMenu.activeSelf && !GameManager.pauseMenu.activeSelf);
    }

    [Fact]
    public void GrowShrinkSpriteShrinksIntoItsEdgeAndGrowsBack()
    {
        TestGame.Start();
        GrowShrinkSprite grow = TestGame.Find<GrowShrinkSprite>();
        PackedSprite sprite = grow.GetComponent<PackedSprite>();
        Vector3 start = grow.transform.position;
        // A shrink after a finished one, and a grow or shrink broken off halfway, go on from where
        // the sprite is.
        grow.Shrink(1f);
        TestGame.Frames(40);
        grow.Shrink(1f);
        TestGame.Frames(40);
        // A full shrink leaves truncateBottom at 0 and the sprite 1 unit below its start.
        Assert.Equal(0f, sprite.truncateBottom);
        Assert.Equal(start.y - 1f, grow.transform.position.y, 3);
        // 15 frames fall short of a full run, so this grow is broken off by the shrink that
        // follows.
        grow.Grow(1f);
        TestGame.Frames(15);
        grow.Shrink(1f);
        TestGame.Frames(40);
        Assert.Equal(0f, sprite.truncateBottom);
        Assert.Equal(start.y - 1f, grow.transform.position.y, 3);
        grow.Grow(1f);
        TestGame.Frames(40);
        // A full grow restores truncateBottom 1 and the starting height.
        Assert.Equal(1f, sprite.truncateBottom);
        Assert.Equal(start.y, grow.transform.position.y, 3);
        grow.Shrink(1f);
        TestGame.Frames(15);
        // The shrink here is likewise broken off after 15 frames, and the grow still ends at full
        // size and the starting height.
        grow.Grow(1f);
        TestGame.Frames(40);
        Assert.Equal(1f, sprite.truncateBottom);
        Assert.Equal(start.y, grow.transform.position.y, 3);
    }
}
