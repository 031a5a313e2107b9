/*
 * Drives the road level from the journey file kept in a "start" folder. Journey builds a save
 * folder from that file with chosen keys changed, starts the game on it, and runs frames while
 * pressing each road popup, recording its text. The tests check travel between landmarks, fuel and
 * food use, deaths, speed by pace, weather and car parts, and single events, mostly by driving
 * until a condition on Stats or on the shown texts holds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PreviewLabs;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the game on a copy of the start's journey file, as the README shows, and drives the road.
/// </summary>
public static class Journey
{
    /// <summary>
    /// A save folder holding the journey, with these keys (of slot 0) set.
    /// </summary>
    public static string Folder(params string[] pairs)
    {
        // Walks up from the test binaries' folder until one of its parents holds
        // start/journey.txt.
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "start", "journey.txt")))
        {
            dir = Path.GetDirectoryName(dir);
        }
        Hashtable table = SaveSystem.Deserialize(File.ReadAllText(Path.Combine(dir, "start", "journey.txt")).Trim());
        // pairs alternate key and value, so ("Fuel0", "0.75") sets Fuel0 to "0.75"; an odd count
        // would read past the end.
        for (int i = 0; i < pairs.Length; i += 2)
        {
            table[pairs[i]] = pairs[i + 1];
        }
        string folder = TestGame.NewSaveFolder();
        // Written as save0.txt so that a start on this folder loads the edited journey.
        File.WriteAllText(Path.Combine(folder, "save0.txt"), SaveSystem.Serialize(table));
        return folder;
    }

    public static void Road(params string[] pairs)
    {
        TestGame.Start(Folder(pairs));
        TestGame.Load("Road");
    }

    public static void Press(string button)
    {
        TestGame.Find<UIButton>(button).Press();
        TestGame.Frames(1);
    }

    /// <summary>
    /// Runs frames, closing each road popup as a player does, until done holds for the messages
    /// shown so far.
    /// </summary>
    public static List<string> Drive(Func<List<string>, bool> done)
    {
        List<string> shown = new List<string>();
        // done is checked before every frame, for at most 5000 frames; if it never holds, the
        // assertion below fails and lists the texts shown, joined by " | ".
        for (int i = 0; i < 5000 && !done(shown); i++)
        {
            GameObject popup = GameObject.Find("Spr_Message");
            if (popup != null)
            {
                // The text is recorded before the press, so callers can match it after the popup
                // is gone.
                shown.Add(popup.GetComponent<UIButton>().Text);
                popup.GetComponent<UIButton>().Press();
            }
            TestGame.Frames(1);
        }
        Assert.True(done(shown), string.Join(" | ", shown));
        return shown;
    }
}

public class RoadTests
{
    [Fact]
    public void TheRoadLeadsFromTheStartToTheNextCityAndOnByTheBasicRoute()
    {
        // Fuel starts at 0.75 so it reads 0.5 at 9:00; the last drive runs until fuel is out.
        Journey.Road("Fuel0", "0.75");
        Assert.Equal(1, (int)Stats.CurrentDestination.landmarkID);

        Journey.Drive(shown => Stats.Time == 9);
        // At 9:00 the distance equals a single MoveSpeed.
        Assert.Equal(GPS.Instance.MoveSpeed, Stats.TotalDistance);
        Assert.Equal(0.5f, Stats.Fuel);
        Assert.Equal(290, Stats.Food);
        Assert.Equal("Dead", TestGame.Find<RoadZombie>().GetComponent<PackedSprite>().playingAnim);
        Assert.Equal("9:00  " + Stats.TotalDistance + " miles  Fuel 0.5  Food 290  Car 99%", TestGame.Find<SpriteText>("SuppliesText").Text);

        List<string> shown = Journey.Drive(s => s.Contains("200 miles to raider pass"));
        Assert.Contains("Welcome to Rust Creek.", shown);
        Assert.Equal(40, Stats.TotalDistance);
        Assert.Equal(new[] { 0, 1 }, Stats.VisitedLandmarks);
        Assert.Equal(2, (int)Stats.CurrentDestination.landmarkID);
        Assert.True(GameManager.OnRoad);
        Journey.Drive(s => s.Contains("You have run out of fuel."));
    }

    [Fact]
    public void TheDriversDeathEndsTheRunOnce()
    {
        // Health 3 and no food, with the four passenger names blanked, leave only Max to die.
        Journey.Road("Player0Health0", "3", "Player1Name0", "", "Player2Name0", "", "Player3Name0", "", "Player4Name0", "", "Food0", "0");
        List<string> shown = null;
        string printed = TestGame.Printed(() => { shown = Journey.Drive(s => Application.loadedLevelName == "GameOver"); TestGame.Frames(30); });
        Assert.Contains("Max has died.", shown);
        // The game-over line must be printed once, even with 30 more frames run in the GameOver
        // level.
        Assert.Single(printed.Split('\n'), l => l.StartsWith("GAME OVER DUDE!"));
    }

    /// <summary>
    /// Blizzard alone gives 15; Snow Tires double that to 30; a V6 Engine in normal weather gives
    /// 34.
    /// </summary>
    [Theory]
    [InlineData(ePace.Normal, eWeather.Blizzard, null, 15)]
    [InlineData(ePace.Normal, eWeather.Blizzard, "Snow Tires", 30)]
    [InlineData(ePace.Normal, eWeather.Normal, "V6 Engine", 34)]
    public void SpeedFollowsPaceWeatherAndParts(ePace pace, eWeather weather, string part, int speed)
    {
        TestGame.Start(Journey.Folder());
        Stats.Pace = pace;
        Stats.ChangeWeather(weather);
        if (part != null)
        {
            Stats.GiveCarUpgrade(Stats.GetCarUpgrade(part));
        }
        TestGame.Load("Road");
        Assert.Equal(speed, GPS.Instance.MoveSpeed);
    }

    [Fact]
    public void FoodGoesByRationsAndRunsOut()
    {
        TestGame.Start(Journey.Folder());
        Stats.Rations = eRation.Large;
        Stats.Food = 16;
        // Large rations take 15 here: 16 leaves 1 with no message, the next step empties food and
        // reports it, and a step at 0 reports nothing again.
        Assert.Null(Stats.IncrementFood());
        Assert.Equal(1, Stats.Food);
        Assert.Equal("You have run out of food.", Stats.IncrementFood());
        Assert.Equal(0, Stats.Food);
        Assert.Null(Stats.IncrementFood());
    }

    [Fact]
    public void TheIncapacitatedDieMoreOftenOnSmallerRations()
    {
        Journey.Road();
        int[] deaths = new int[3];
        // Each ration runs 300 times on a fresh passed-out member at 0 health. deaths is indexed
        // by the enum value, so Small, Normal and Large fill slots 0, 1 and 2; the ranges leave
        // room for chance, with Small expected most deaths and Large fewest.
        foreach (eRation rations in new[] { eRation.Small, eRation.Normal, eRation.Large })
        {
            Stats.Rations = rations;
            for (int i = 0; i < 300; i++)
            {
                Stats.players[1] = new PartyMember { playerName = "Nathan", health = 0, condition = eCondition.PassedOut };
                Stats.IncrementHealth(eTimeChange.Normal);
                deaths[(int)rations] += Stats.players[1].condition == eCondition.Dead ? 1 : 0;
            }
        }
        Assert.InRange(deaths[0], 70, 110);
        Assert.InRange(deaths[1], 40, 80);
        Assert.InRange(deaths[2], 15, 45);
    }

    [Fact]
    public void TheDriverIsSparedWhilePassengersLive()
    {
        Journey.Road("Food0", "0", "Player0Health0", "50", "Player1Health0", "50");
        // With no food a passenger drops from 50 to 45 while slot 0 keeps 50; once every passenger
        // is killed, slot 0 loses 5 too.
        Stats.IncrementHealth(eTimeChange.Normal);
        Assert.Equal(50, Stats.players[0].health);
        Assert.Equal(45, Stats.players[1].health);
        foreach (PartyMember passenger in Stats.players.Skip(1))
        {
            passenger.Kill();
        }
        Stats.IncrementHealth(eTimeChange.Normal);
        Assert.Equal(45, Stats.players[0].health);
    }

    [Theory]
    [InlineData(0, " twisted an ankle.")]
    [InlineData(2, " has dysentery.")]
    [InlineData(3, "A blizzard rolls in.")]
    public void AnEventIsAppliedAndItsMessageShown(int index, string message)
    {
        TestGame.Start(Journey.Folder());
        // With a single event left it is the one met. Its text is matched by its ending, since the
        // start of the text is used to find the member it names.
        MapEvents.Instance.Events = new[] { MapEvents.Instance.Events[index] };
        TestGame.Load("Road");
        string shown = Journey.Drive(s => s.Any(m => m.EndsWith(message))).Single(m => m.EndsWith(message));
        PartyMember target = Stats.players.FirstOrDefault(p => shown.StartsWith(p.playerName));
        // Event 0 leaves health at 90, event 2 sets the sickness, and the blizzard (3) plays
        // animation "1" on Weather1.
        Assert.True(index == 0 ? target.health == 90 : index == 2 ? target.sickness == "dysentery" : TestGame.Find<PackedSprite>("Weather1").playingAnim == "1");
    }
}
