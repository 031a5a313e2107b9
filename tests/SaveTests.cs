/*
 * Checks the save files in the folder TestGame gives the start. Saved values appear in the file
 * and come back after a restart; two files are written in turn and the newest is loaded; a missing
 * or cut-off file starts from defaults; and a write made before the load keeps the earlier
 * achievements. It also covers pausing audio in the background and the cloud paths, which here
 * report no conflict and no cloud data.
 */
using System.IO;
using System.Linq;
using PreviewLabs;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void WhatStatsSavesIsInTheFileAndANewStartLoadsIt()
    {
        string folder = TestGame.Start();
        Stats.MouseOnly = true;
        // MouseOnly is saved by its own call, apart from Stats.Save.
        Stats.SaveMouseOnly();
        Stats.Money = 123;
        Stats.Save();
        Assert.Contains("MouseOnly=1", File.ReadAllText(SaveSystem.GetCurrentFileName(false)));

        TestGame.Start(folder);
        Assert.True(Stats.MouseOnly);
        Assert.Equal(123, Stats.Money);
    }

    [Fact]
    public void TheTwoFilesAreWrittenInTurnAndTheNewestIsLoaded()
    {
        string folder = TestGame.Start();
        Stats.Money = 1;
        Stats.Save();
        Stats.Money = 2;
        Stats.Save();
        // Two saves leave exactly two save*.txt files, and the restart must pick the one holding
        // Money 2.
        Assert.Equal(2, Directory.GetFiles(folder, "save*.txt").Length);

        TestGame.Start(folder);
        Assert.Equal(2, Stats.Money);
    }

    /// <summary>
    /// null leaves the folder empty; the string is a save cut off partway through a key.
    /// </summary>
    [Theory]
    [InlineData(null)]
    [InlineData("Money0=5&MouseOnly=1&SaveCo")]
    public void AMissingOrDamagedSaveStartsFromDefaults(string damaged)
    {
        string folder = TestGame.NewSaveFolder();
        if (damaged != null)
        {
            File.WriteAllText(Path.Combine(folder, "save0.txt"), damaged);
        }
        TestGame.Start(folder);
        Assert.Equal(0, Stats.Money);
        Assert.False(Stats.MouseOnly);
        Assert.True(CoreStuff.Instance.GameReady);
    }

    [Fact]
    public void AWriteMadeBeforeTheLoadKeepsThePreviousSavesAchievements()
    {
        string folder = TestGame.Start();
        CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_Marathon);
        Stats.Save();
        // OnLoadSuccess with null makes the following write happen before any real load; the
        // restart must still find Marathon progress 1 beside the new GooglePlayCancelled value.
        SaveSystem.OnLoadSuccess(null);
        SaveSystem.SetInt("GooglePlayCancelled", 1);
        SaveSystem.Flush();

        TestGame.Start(folder);
        Assert.Equal(1, CoreStuff.Instance.GetAchievementProgress(AchievementManager.EAchievementNames.ACH_Marathon));
        Assert.Equal(1, SaveSystem.GetInt("GooglePlayCancelled"));
    }

    [Fact]
    public void GoingToTheBackgroundPausesTheAudioUntilTheGameComesBack()
    {
        TestGame.Start();
        Engine.ApplicationPause(true);
        Assert.True(AudioListener.pause);
        Engine.ApplicationPause(false);
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void TheCloudPathsEndInTheirFailureBranchesOnThisPlatform()
    {
        TestGame.Start();
        Stats.Money = 7;
        Stats.Save();
        bool? conflict = null;
        System.Collections.Hashtable local = null, cloud = null;
        // conflict is nullable, so a callback that never runs leaves null and fails Assert.False;
        // two frames run before the checks.
        CoreStuff.Instance.TestSlotConflict(0, (differs, l, c) => { conflict = differs; local = l; cloud = c; });
        TestGame.Frames(2);
        Assert.False(conflict);
        Assert.Equal("7", local["Money0"]);
        Assert.Null(cloud);
        // Money0 must not be among the keys of the global cloud data.
        Assert.DoesNotContain("Money0", new CloudSyncManager().GenerateGlobalSaveData().Keys.Cast<string>());
    }
}
