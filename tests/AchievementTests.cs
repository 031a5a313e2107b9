/*
 * Drives the Marathon and GraveRobber achievements through the achievement calls on CoreStuff and
 * the Google Play callbacks on GameManager. Calls that reach native code are captured with
 * TestGame.NativeOutput; progress kept in the save is checked by passing the folder from
 * TestGame.Start back to it. Requests made while signed out are held until a "true" authentication
 * callback arrives, while a "false" one leaves them waiting. A damaged or short offline progress
 * string is rewritten at start with an error message.
 */
using System.Linq;
using PreviewLabs;
using Xunit;
using Names = AchievementManager.EAchievementNames;

public class AchievementTests
{
    /// <summary>
    /// Read anew through CoreStuff.Instance on each use, so it follows whatever start is current.
    /// </summary>
    static string MarathonId
    {
        get { return (string)CoreStuff.Instance.GetAchievement(Names.ACH_Marathon).platformData; }
    }

    static void Increment(int times)
    {
        for (int i = 0; i < times; i++)
        {
            CoreStuff.Instance.IncrementAchievement(Names.ACH_Marathon);
        }
    }

    [Fact]
    public void ProgressToTheGoalUnlocksOnceAndSurvivesANewStart()
    {
        string folder = TestGame.Start();
        GameManagerObject().CallbackGooglePlayAuthenticated("true");
        // Six increments are one more than the progress of 5 read back after the restart, yet
        // exactly one unlock call may reach native code.
        string sent = TestGame.NativeOutput(() => Increment(6));
        Assert.Equal(1, Count(sent, "GooglePlayUnlockAchievement(" + MarathonId + ")"));
        Stats.Save();

        TestGame.Start(folder);
        Assert.Equal(5, CoreStuff.Instance.GetAchievementProgress(Names.ACH_Marathon));
    }

    [Fact]
    public void UnlocksAndScoresWhileSignedOutWaitForASuccessfulSignIn()
    {
        TestGame.Start();
        string asked = TestGame.NativeOutput(() => Increment(5));
        Assert.Contains("GooglePlayAuthenticate()", asked);
        Assert.DoesNotContain("GooglePlayUnlockAchievement", asked);
        // A failed sign-in must not send the held unlock; a later unlock request asks to
        // authenticate again, and only the "true" callback then sends it.
        Assert.DoesNotContain("GooglePlayUnlockAchievement", TestGame.NativeOutput(() => GameManagerObject().CallbackGooglePlayAuthenticated("false")));
        Assert.Contains("GooglePlayAuthenticate()", TestGame.NativeOutput(() => AndroidPlatform.Instance().UnlockAchievementInternal(MarathonId)));
        Assert.Contains("GooglePlayUnlockAchievement(" + MarathonId + ")", TestGame.NativeOutput(() => GameManagerObject().CallbackGooglePlayAuthenticated("true")));

        // Scores wait the same way: with authentication cleared, the submitted score is sent only
        // once a sign-in succeeds.
        AndroidPlatform.Instance().GooglePlayAuthenticated(false);
        AndroidPlatform.Instance().SubmitScoreToRemoteSystem("Max", 1200, AndroidPlatform.ELeaderboardNames.LEAD_NormalCampaign);
        Assert.Contains("GooglePlaySubmitScore(YOUR_GPG_LEADERBOARD_ID_NORMAL_CAMPAIGN, 1200)", TestGame.NativeOutput(() => GameManagerObject().CallbackGooglePlayAuthenticated("true")));
    }

    [Fact]
    public void AnAchievementEarnedElsewhereComesToFullProgress()
    {
        TestGame.Start();
        // An unlock reported by Google Play raises progress to the goal, 5 for Marathon, with no
        // increments made here.
        GameManagerObject().CallbackGooglePlayAchievementAlreadyUnlocked(MarathonId);
        Assert.Equal(5, CoreStuff.Instance.GetAchievementProgress(Names.ACH_Marathon));
    }

    /// <summary>
    /// The first case has a non-number in its second slot followed by 26 zeros; the second case has
    /// only two slots. Each restart reports its own error, keeps GraveRobber progress at 1, and
    /// rewrites the string to one entry per achievement.
    /// </summary>
    [Theory]
    [InlineData("1;x;", 26, "An achievement in your save file was corrupted.  These may recover automatically.", 1)]
    [InlineData("1;2;", 0, "Your achievements in your save file were corrupted.  These may recover automatically.", 1)]
    public void ADamagedOrShortProgressStringIsRepaired(string start, int zeros, string error, int graveRobber)
    {
        string folder = TestGame.Start();
        SaveSystem.SetString("AchievementsOffline", start + string.Concat(Enumerable.Repeat("0;", zeros)));
        SaveSystem.Flush();

        TestGame.Start(folder);
        Assert.Equal(error, AchievementSystem.AchievementErrorString);
        Assert.Equal(graveRobber, CoreStuff.Instance.GetAchievementProgress(Names.ACH_GraveRobber));
        // Each entry ends in ';', so Split yields one more piece than there are entries;
        // subtracting one leaves the entry count, which must equal ACH_Max.
        Assert.Equal((int)Names.ACH_Max, SaveSystem.GetString("AchievementsOffline").Split(';').Length - 1);
    }

    static GameManager GameManagerObject()
    {
        return TestGame.Find<GameManager>();
    }

    static int Count(string text, string line)
    {
        // Counts non-overlapping matches by how much shorter the text gets once they are removed:
        // two matches of a 10-character line remove 20 characters, giving 2. line must not be
        // empty.
        return (text.Length - text.Replace(line, "").Length) / line.Length;
    }
}
