/*
 * Tests that build a save folder with Journey.Folder or Journey.Road, start the game on it, load
 * scenes and press buttons. They then check Stats, SaveSystem keys and on-screen text. Several
 * tests restart on the same folder with TestGame.Start to show that values survive a reload.
 */
using System;
using System.Linq;
using PreviewLabs;
using UnityEngine;
using Xunit;

public class TravelTests
{
    /// <summary>
    /// Asserts both ownership flags right after buying, so a purchase that does not register fails
    /// here and not in a later step.
    /// </summary>
    static void BuyExpansions()
    {
        TestGame.Buy(IAPManager.EProductNames.IAP_Endless);
        TestGame.Buy(IAPManager.EProductNames.IAP_FinalCut);
        Assert.True(Stats.bOwnsFinalCut && Stats.bOwnsEndlessExpansion);
    }

    static string Text(string name)
    {
        return TestGame.Find<SpriteText>(name).Text;
    }

    [Fact]
    public void TheMapChoiceKeepsItsOffersAndEmbarksOnTheStopPicked()
    {
        // The party has just arrived at Rust Creek, which leads to Raider Pass and Old Quarry.
        string folder = Journey.Folder("VisitedLandmarks0", "0", "CurrentDestination0", "1", "TotalDistance0", "40", "StretchDistance0", "40", "LocationState0", "1");
        TestGame.Start(folder);
        BuyExpansions();
        TestGame.Load("Road");
        Journey.Drive(shown => shown.Contains("Welcome to Rust Creek."));
        TestGame.Frames(30);
        Assert.True(GameObject.Find("Location2") && GameObject.Find("Location21") && !GameObject.Find("Location3"));
        Assert.Equal("Raider Pass", Text("NameText"));
        // The offers are saved under TravelUpgrades0 on arrival, and four comma-separated entries
        // are expected; RemoveEmptyEntries keeps a trailing comma from adding an empty fifth
        // entry.
        string offers = SaveSystem.GetString("TravelUpgrades0");
        Assert.Equal(4, offers.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Length);

        // Arriving again from the same folder must leave TravelUpgrades0 unchanged, so the saved
        // offers are reused and not rolled again.
        TestGame.Start(folder);
        TestGame.Load("Road");
        Journey.Drive(shown => shown.Contains("Welcome to Rust Creek."));
        Assert.Equal(offers, SaveSystem.GetString("TravelUpgrades0"));
        Journey.Press("Location21");
        Assert.Equal("Old Quarry", Text("NameText"));
        // The first two panel lines differ, with bFull false then true, for the selected Old
        // Quarry stop.
        Assert.Equal(new[] { false, true }, TestGame.Find<TravelChoicePanel>().lines.Take(2).Select(l => l.bFull));
        // The fourth offer, index 3, is the one shown for Old Quarry, after its 320 miles and
        // supply line.
        string tech = offers.Split(',')[3];
        Assert.Equal("320 miles\nLight supplies and\n" + tech, Text("InfoText"));

        // Embarking sets the destination to 21 and leaves VisitedLandmarks at 0,1. It moves the
        // chosen offer into MarketUpgrade0 and empties TravelUpgrades0.
        Journey.Press("Embark");
        Assert.Equal(21, (int)Stats.CurrentDestination.landmarkID);
        Assert.Equal(new[] { 0, 1 }, Stats.VisitedLandmarks);
        Assert.Equal(tech, SaveSystem.GetString("MarketUpgrade0"));
        Assert.Equal(string.Empty, SaveSystem.GetString("TravelUpgrades0"));
        Journey.Drive(shown => shown.Contains("320 miles to old quarry"));
    }

    [Fact]
    public void AnEndlessStopIsPickedFromTheTwoOffered()
    {
        TestGame.Start(Journey.Folder("Endless0", "1", "EndlessLocationName0", "Old Stop"));
        BuyExpansions();
        // Printed captures output from loading Road and pressing Tweet. That output must hold no
        // exception and must contain the URL-escaped " or <name>? #" fragment built from the
        // second endless option.
        string printed = TestGame.Printed(() => { TestGame.Load("Road"); Journey.Press("Tweet"); });
        string name = Text("EndlessName2");
        string info = Text("EndlessInfo2");
        Assert.DoesNotContain("Exception", printed);
        Assert.Contains(Uri.EscapeDataString(" or " + name + "? #"), printed);

        Journey.Press("EndlessRoute2");
        Assert.Equal(name, Stats.EndlessLocationName);
        // The info text opens with the distance, then "City" or "Small Town" according to
        // Stats.EndlessCity.
        Assert.StartsWith(Stats.EndlessDistanceToLandmark + " miles\n" + (Stats.EndlessCity ? "City" : "Small Town"), info);
        Assert.Contains("supplies and\n" + SaveSystem.GetString("MarketUpgrade0"), info);
        Assert.Equal(string.Empty, SaveSystem.GetString("TravelEndless0"));
        Journey.Drive(shown => shown.Contains(Stats.EndlessDistanceToLandmark + " miles to " + name));
    }

    /// <summary>
    /// The fee is a fifth of the money: 100 leaves 80 and 40 leaves 32. With 10 the Agree button is
    /// disabled, so pressing it changes nothing: money stays 10 and the approach is Drive.
    /// </summary>
    [Theory]
    [InlineData("100", true, 80, eHordeApproach.Merc)]
    [InlineData("40", true, 32, eHordeApproach.Merc)]
    [InlineData("10", false, 10, eHordeApproach.Drive)]
    public void TheMercenariesTakeTheirFeeAtAFording(string money, bool agree, int left, eHordeApproach approach)
    {
        // The party has reached Miller's Ford; leaving it means crossing.
        Journey.Road("Money0", money, "VisitedLandmarks0", "0,1,2", "CurrentDestination0", "3", "TotalDistance0", "540", "StretchDistance0", "300", "LocationState0", "1");
        Journey.Drive(shown => Application.loadedLevelName == "Fording");
        TestGame.Frames(1);
        Assert.Equal(agree, TestGame.Find<UIButton>("Agree").controlIsEnabled);
        Journey.Press("Agree");
        if (agree)
        {
            // Accepting costs four hours, and Stats.Time is expected to read 12 afterwards.
            Assert.Equal("4 hours pass.", Text("TimeText"));
            Journey.Press("TimeOk");
            Assert.Equal(12, Stats.Time);
            Assert.True(GameObject.Find("DrivingPanel"));
        }
        Assert.Equal(left, Stats.Money);
        Assert.Equal(approach, TestGame.Find<FordingState>().hordeApproach);
    }

    [Fact]
    public void TheTechniquesLearnedAreSavedByNameAndReset()
    {
        string folder = Journey.Folder();
        TestGame.Start(folder);
        CombatTraining.Instance.FindCombatTech("Headshots").bOn = true;
        CombatTraining.Instance.FindCombatTech("Steady Aim").bOn = true;
        Stats.Save();
        TestGame.Start(folder);
        // Each active technique is saved by name followed by a comma, including the last one.
        Assert.Equal("Headshots,Steady Aim,", CombatTraining.Instance.GetSaveString());
        // Reset persists, because after a restart the save string is empty.
        CombatTraining.Instance.Reset();
        TestGame.Start(folder);
        Assert.Equal(string.Empty, CombatTraining.Instance.GetSaveString());
    }

    [Fact]
    public void AnOldSaveIsPlacedOnTheBasicRoute()
    {
        TestGame.Start(Journey.Folder("TotalDistance0", "400"));
        // Marking the current slot for upgrade makes loading Road place the party on the route
        // from TotalDistance alone. It then clears UpgradeSaveSlot to -1.
        Stats.UpgradeSaveSlot = Stats.CurrentSaveSlot;
        TestGame.Load("Road");
        Assert.Equal("0,1,2", string.Join(",", Stats.VisitedLandmarks));
        Assert.Equal(3, (int)Stats.CurrentDestination.landmarkID);
        Assert.Equal(160, Stats.CurrentStretchDistanceTraveled);
        Assert.Equal(-1, Stats.UpgradeSaveSlot);
    }
}
