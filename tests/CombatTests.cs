/*
 * Checks level flow around combat and the inputs used in nearby levels: the tutorial travel from
 * the car pick into Combat and back to Title on a win, repeated road-to-combat loads, the main
 * camera copying the quest camera only in the Fuck level, and gamepad scrolling of the
 * point-of-interest list by stick mode. Frames are stepped by hand through TestGame.Frames, so
 * each transition is given enough frames to finish before the level name is checked.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class CombatTests
{
    [Fact]
    public void TheTutorialsTravelGoesThroughCombatLoadTestIntoItsCombatAndAWinReturns()
    {
        TestGame.Start();
        // With tutorial state 0, LoadNext leads into the tutorial combat; once there, ammo reads
        // 100 and the state 81.
        Stats.TutorialState = 0;
        TestGame.Find<BetterPanelManager>("TitlePanelManager").BringIn("CarPickPanel");
        TestGame.Find<CarPickPanel>().LoadNext();
        TestGame.Frames(30);
        Assert.Equal("Combat", Application.loadedLevelName);
        Assert.Equal(100, Stats.Ammo);
        Assert.Equal("TutorialTravelTemplate", TestGame.Find<SpriteText>("Encounter").Text);
        Assert.Equal(81, Stats.TutorialState);

        LevelManager.GameOver(true);
        TestGame.Frames(30);
        Assert.Equal("Title", Application.loadedLevelName);
    }

    [Fact]
    public void TheRoadLoadedAfterACombatOpensTheNextCombat()
    {
        TestGame.Start(Journey.Folder());
        // Leaving a single event makes every trip meet the same one; the loop checks that a road
        // loaded after a combat again reaches Combat.
        MapEvents.Instance.Events = new[] { MapEvents.Instance.Events[4] };
        for (int i = 0; i < 2; i++)
        {
            Program.Command("load Road");
            Journey.Drive(shown => Application.loadedLevelName == "Combat");
        }
    }

    [Fact]
    public void TheMainCameraFollowsTheQuestCameraOnlyInTheQuestLevel()
    {
        TestGame.Start();
        float size = GameManager.MainCamera.orthographicSize;
        TestGame.Load("Fuck");
        FuckStats.Instance.QuestCamera.orthographicSize = 100;
        FuckStats.Instance.QuestCamera.transform.position = new Vector3(5, 6, 0);
        TestGame.Frames(1);
        Assert.Equal(100, GameManager.MainCamera.orthographicSize);
        Assert.Equal(new Vector3(5, 6, 0), GameManager.MainCamera.transform.position);

        // Leaving the quest level, the main camera's size goes back to the value recorded before
        // it.
        TestGame.Load("Title");
        Assert.Equal(size, GameManager.MainCamera.orthographicSize);
    }

    /// <summary>
    /// In Normal mode only the right stick scrolls, and only for a large enough value (1 scrolls,
    /// 0.2 does not); LeftHanded and SecondPlayer scroll on the left stick. A scroll moves the
    /// position from 0.5 to 0.499, compared to 5 decimal places.
    /// </summary>
    [Theory]
    [InlineData(Stats.eStickMode.Normal, 0, GamepadUtil.GamepadAxis.RightThumbstickVertical, 1f, true)]
    [InlineData(Stats.eStickMode.Normal, 0, GamepadUtil.GamepadAxis.RightThumbstickVertical, 0.2f, false)]
    [InlineData(Stats.eStickMode.Normal, 0, GamepadUtil.GamepadAxis.LeftThumbstickVertical, 1f, false)]
    [InlineData(Stats.eStickMode.LeftHanded, 0, GamepadUtil.GamepadAxis.LeftThumbstickVertical, 1f, true)]
    [InlineData(Stats.eStickMode.SecondPlayer, 0, GamepadUtil.GamepadAxis.LeftThumbstickVertical, 1f, true)]
    public void AGamepadScrollsThePointOfInterestListByStickMode(Stats.eStickMode mode, int pad, GamepadUtil.GamepadAxis axis, float value, bool scrolls)
    {
        TestGame.Start();
        Stats.StickMode = (int)mode;
        TestGame.Load("PointOfInterest");
        UIScrollList list = TestGame.Find<UIScrollList>();
        list.ScrollPosition = 0.5f;
        // InvariantCulture writes 0.2 as "0.2" on any machine locale, not "0,2".
        Program.Command("axis " + axis + " " + value.ToString(CultureInfo.InvariantCulture) + " " + pad);
        Assert.Equal(scrolls ? 0.499f : 0.5f, list.ScrollPosition, 5);
    }
}
