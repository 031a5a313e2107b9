using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using PreviewLabs;
using System.Runtime.InteropServices;

public class AndroidPlatform : MonoBehaviour,IPlatform
{
    /// <summary>
    /// Filled by InitializeLeaderboardPlatformNames. It is null until the first successful sign-in
    /// check.
    /// </summary>
    private Dictionary<ELeaderboardNames, string> LeaderboardPlatformNames;
    /// <summary>
    /// Static, so the logged-in state is shared by every instance and lasts as long as the process.
    /// </summary>
    private static bool bIsLoggedIn;
    private enum PendingTransactionType
    {
        Pending_None,
        Pending_SubmitScore,
        Pending_ShowLeaderboards,
        Pending_UnlockAchievement,
        Pending_CheckAchievement
    };

    [DllImport("javabridge")]
    public static extern void GooglePlayAuthenticate();
    [DllImport("javabridge")]
    public static extern void GooglePlaySubmitScore(string LeaderboardName, int Score);

    [DllImport("javabridge")]
    public static extern void GooglePlayShowLeaderboard(string LeaderboardName);

    [DllImport("javabridge")]
    public static extern void GooglePlayUnlockAchievement(string AchievementName);

    [DllImport("javabridge")]
    public static extern bool GooglePlayHasCancelled();

    [DllImport("javabridge")]
    public static extern void GooglePlayCheckAchievements();

    private PendingTransactionType PendingTransaction;
    private int CachedScore;
    private ELeaderboardNames CachedLeaderboard;
    private string CachedScoreName=string.Empty;
    private string CachedACHName=string.Empty;

    public enum ELeaderboardNames
    {
        LEAD_EasyCampaign = 0,
        LEAD_NormalCampaign,
        LEAD_DifficultCampaign,
        LEAD_SuicideCampaign,
        LEAD_EasyEndless,
        LEAD_NormalEndless,
        LEAD_DifficultEndless,
        LEAD_SuicideEndless,
        LEAD_Max
    }

    /// <summary>
    /// Stays null until Init has run, so Instance() returns null before then.
    /// </summary>
    private static AndroidPlatform AndroidInst=null;
    public IEnumerator Init(System.Action OnInit)
    {
        // Waits one frame before registering the instance and reporting that Init is done.
        yield return null;
        AndroidInst=this;
        if (OnInit != null) { OnInit(); }
    }


    public bool HasOnScreenKeyboard() { return false; }
    public bool HasCloudSaves() { return false; }
    public bool SupportsLocalMultiplayer() { return false; }
    public bool SupportsQuitButton() { return true; }
    public bool SupportsVR() { return false; }	
    public bool HasTwitter() { return true; }
    public bool ShowInGameAchievementBanner() { return false; }
    public bool AimAssist() { return false; }
    public bool SupportsStoreButton() { return true; }
    public bool OverlyCautiousAboutCopywrite() { return false;  }
    public bool HasNetworkLeaderboards() { return true; }
    public bool DisplaysNetworkLeaderboards() { return false; }
    public bool IgnoreControllerInput() { return false; }
    public float SystemDisplayRatio() { return 1; }
    public bool ComesWithEndless() { return false; }
    public bool ComesWithFinalCut() { return false; }
    /// <summary>
    /// Returns the platform name, so every device on this platform gets the same value.
    /// </summary>
    public string GetDeviceID() { return Application.platform.ToString(); }

    /// <summary>
    /// Returns a string containing the current time
    /// </summary>
    /// <returns>time string </returns>

    public string GetTimeString()
    {
        return System.DateTime.Now.ToString();
    }


    public IEnumerator Save(string saveString, System.Action OnSuccess, Action<string> OnFailure)
    {
        string filePath = SaveSystem.GetCurrentFileName(true);
        // File.CreateText creates the file or truncates an existing one. It throws on failure
        // instead of returning null.
        StreamWriter fileWriter = File.CreateText(filePath);
        if (fileWriter != null)
        {
            fileWriter.WriteLine(saveString);
            fileWriter.Close();
            OnSuccess();
        }
        else
        {
            OnFailure("Platform.Save opening file for writing failed: " + filePath);
        }
        yield break;
    }
    /// <summary>
    /// Load the local save file
    /// </summary>
    /// <param name="OnSuccess">action to perform if loading succeeds</param>
    /// <param name="OnFailure">action to perform with a message if something goes wrong</param>
    public IEnumerator Load(Action<string> OnSuccess, Action<string> OnFailure)
    {
        //make sure save file is upgraded to the new format if it hasn't been
        SaveSystem.UpgradeOldSaveFile();
        // The active file is chosen after any upgrade, so the path read below points to the
        // upgraded file.
        SaveSystem.DetermineActiveSaveFile();
        string filePath = SaveSystem.GetCurrentFileName(false);
        if (File.Exists(filePath))
        {
            StreamReader fileReader = new StreamReader(filePath);
            // Only the first line is read. Save writes the whole save as a single WriteLine, so
            // the save string must not contain a line break.
            string saveString = fileReader.ReadLine();
            fileReader.Close();

            OnSuccess(saveString);
        }
        else
        {
            OnFailure("No save data exists!");
        }

        yield break;
    }
    /// <summary>
    /// Overwrite the cloud save with the supplied save file string
    /// </summary>
    /// <param name="saveString">String to overwrite with</param>
    /// <param name="saveSlotIndex">The slot to save to</param>
    /// <param name="OnSuccess">The success callback</param>
    /// <param name="OnFailure">The failure callback. Include an error message</param>
    public IEnumerator PushCloudSave(string saveString, int saveSlotIndex, Action OnSuccess, Action<string> OnFailure)
    {
        // There are no cloud saves on this platform (HasCloudSaves returns false), so this always
        // reports failure.
        OnFailure("No cloud saving available");
        yield break;
    }
    /// <summary>
    /// Load a cloud save
    /// </summary>
    /// <param name="saveSlotIndex">The slot to load from</param>
    /// <param name="OnSuccess">The success callback</param>
    /// <param name="OnFailure">The failure callback. Include an error message</param>
    public IEnumerator PullCloudSave(int saveSlotIndex, Action<string> OnSuccess, Action<string> OnFailure)
    {
        // This always fails, and OnSuccess is never called.
        OnFailure("No save data exists");
        yield break;
    }
    /// <summary>
    /// Submit score to a leaderboard
    /// </summary>
    /// <param name="leaderboardName">The name of the leaderboard to submit score to</param>
    /// <param name="score">The score to submit</param>
    /// <param name="OnSuccess">Action to perform if submitting succeeds</param>
    /// <param name="OnFailure">Action to perform with a message if something goes wrong</param>

    public IEnumerator SubmitScore(string leaderboardName, int score, Action<IPlatformLeaderboardEntry> OnSuccess, Action<string> OnFailure)
    {
        // Scores go to the service through SubmitScoreToRemoteSystem instead. This interface
        // method always fails.
        OnFailure("Error submitting to leaderboards not implemented for Android");
        yield break;
    }
    /// <summary>
    /// Get a list of high scores from a leaderboard
    /// </summary>
    /// <param name="leaderboardName">The name of the leaderboard to get scores from</param>
    /// <param name="filterInfo">Which entries of the leaderboard you want to get</param>
    /// <param name="OnSuccess">Action to perform if submitting succeeds</param>
    /// <param name="OnFailure">Action to perform with a message if something goes wrong</param>
    public IEnumerator GetScores(string leaderboardName, LeaderboardFilterInfo filterInfo, Action<List<IPlatformLeaderboardEntry>, int> OnSuccess, Action<string> OnFailure)
    {
        // Always fails. DisplaysNetworkLeaderboards returns false, so the scores are shown in the
        // service's own screens.
        OnFailure("GetScores failed immediately. In game leaderboards aren't used on Android!");
        yield break;
    }

    //The following is sloppy but analagous. 
    public void DecorateAchievements(AchievementSystem system)
    {
        //These are all the default achievements that can be unlocked on the Android platform
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_GraveRobber, "YOUR_GPG_ACHIEVEMENT_ID_GRAVEROBBER");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_Zombicide, "com.examplestudio.OrganTrail.Zombicide");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_TrueSurvivor, "YOUR_GPG_ACHIEVEMENT_ID_TRUESURVIVOR");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_Overstocked, "com.examplestudio.OrganTrail.Overstocked");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_ThisCarsLemon, "com.examplestudio.OrganTrail.CarsALemon");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_ICantDoIt, "com.examplestudio.OrganTrail.ICantDoIt");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_IKnowAGuy, "com.examplestudio.OrganTrail.IKnowAGuy");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_ChuckNorris, "com.examplestudio.OrganTrail.Secret");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_PimpYourCar, "com.examplestudio.OrganTrail.PimpYourCar");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_BigBoss, "com.examplestudio.OrganTrail.BigBoss");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_Slueth, "com.examplestudio.OrganTrail.Slueth");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_MakeTheCall, "com.examplestudio.OrganTrail.MakeTheCall");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_Medic, "com.examplestudio.OrganTrail.PillsHere");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_SilverBullet, "com.examplestudio.OrganTrail.SilverBullet");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_DonBillAndPaul, "com.examplestudio.OrganTrail.DonBillAndPaulsCurse");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_ZombieChewToy, "com.examplestudio.OrganTrail.ZombieChewToy");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_Fording, "com.examplestudio.OrganTrail.Fording");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_FatCat, "com.examplestudio.OrganTrail.FatCat");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_DejaVu, "com.examplestudio.OrganTrail.DejaVu");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_TakeNoPrisoners, "com.examplestudio.OrganTrail.TakeNoPrisoners");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_ThereCanBeOnlyOne, "com.examplestudio.OrganTrail.ThereCanOnlyBeOne");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_TraderJoses, "com.examplestudio.OrganTrail.TraderJoses");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_NightLivingDev, "com.examplestudio.OrganTrail.NightOfTheLivingDev");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_Penniless, "com.examplestudio.OrganTrail.Penniless");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_LifeOtherSide, "com.examplestudio.OrganTrail.LifeOtherSide");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_ScavengerPro, "com.examplestudio.OrganTrail.ScavengerPro");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_Marathon, "com.examplestudio.OrganTrail.Marathon");
        system.SetPlatformDataForAchievement(AchievementManager.EAchievementNames.ACH_TheLoner, "com.examplestudio.OrganTrail.TheLoner");
    }

    public bool DecoratedAchievementsAreEqual(System.Object Achievement1, System.Object Achievement2)
    {
		// Both values are cast to string, and string == compares their contents, so two separately
		// built ids with the same text count as equal. Two nulls also compare equal.
		return (string)Achievement1 == (string)Achievement2;
    }

    public void UpdateAchievementProgress(OrganTrailAchievement achievement, int Progress)
    {
    }
    public void UnlockAchievement(OrganTrailAchievement achievement)
    {
		Debug.LogError("Attempting to unlock achievement");
		string AchievementString = (string)achievement.platformData;
		// Achievements with no platform id set in DecorateAchievements are skipped and never sent.
		if (AchievementString != null && AchievementString !=string.Empty)
		{
			Debug.LogError("Got achievement name " + AchievementString);
			UnlockAchievementInternal(AchievementString);
		}
    }
    /// <summary>
    /// Check if the achievement is unlocked or not
    /// </summary>
    /// <param name="achievement">The achievement to check</param>
    public bool IsAchievementUnlocked(OrganTrailAchievement achievement)
    {
        bool bUnlocked = false;
        int AchievementHasUnlocked = CoreStuff.Instance.GetAchievementProgress(achievement.achievement);
        // The achievement counts as unlocked once stored progress reaches the threshold. For
        // example, progress 5 with unlockValue 5 is unlocked, and 4 is not.
        if (AchievementHasUnlocked >= achievement.unlockValue)
        {
            bUnlocked = true;
        }

        return bUnlocked;
    }
    public string GetProperAchievementWord()
    {
        return "Achievement";
    }
    public void ShowKeyboard(string title, string initialString, UITextField textField, Action<string, UITextField> OnFinished, Action<UITextField> OnCanceled)
    {
        //do nothing because there's no keyboard on android
    }
    public void OpenStore()
    {
    }
    public void OpenExternalLeaderboardScreen()
    {
        // The external screen always opens on the easy campaign leaderboard.
        ShowLeaderboards(ELeaderboardNames.LEAD_EasyCampaign);
    }


    public static AndroidPlatform Instance()
    {
        return AndroidInst;
    }

    /// <summary>
    /// Find the real names for leaderboards
    /// </summary>
    private void InitializeLeaderboardPlatformNames()
    {
        LeaderboardPlatformNames=new Dictionary<ELeaderboardNames, string>();
        LeaderboardPlatformNames.Add(ELeaderboardNames.LEAD_EasyCampaign, "YOUR_GPG_LEADERBOARD_ID_EASY_CAMPAIGN");
        LeaderboardPlatformNames.Add(ELeaderboardNames.LEAD_NormalCampaign, "YOUR_GPG_LEADERBOARD_ID_NORMAL_CAMPAIGN");
        LeaderboardPlatformNames.Add(ELeaderboardNames.LEAD_DifficultCampaign, "YOUR_GPG_LEADERBOARD_ID_DIFFICULT_CAMPAIGN");
        LeaderboardPlatformNames.Add(ELeaderboardNames.LEAD_SuicideCampaign, "YOUR_GPG_LEADERBOARD_ID_SUICIDE_CAMPAIGN");
        LeaderboardPlatformNames.Add(ELeaderboardNames.LEAD_EasyEndless, "YOUR_GPG_LEADERBOARD_ID_EASY_ENDLESS");
        LeaderboardPlatformNames.Add(ELeaderboardNames.LEAD_NormalEndless, "YOUR_GPG_LEADERBOARD_ID_NORMAL_ENDLESS");
        LeaderboardPlatformNames.Add(ELeaderboardNames.LEAD_DifficultEndless, "YOUR_GPG_LEADERBOARD_ID_DIFFICULT_ENDLESS");
        LeaderboardPlatformNames.Add(ELeaderboardNames.LEAD_SuicideEndless, "YOUR_GPG_LEADERBOARD_ID_SUICIDE_ENDLESS");
        // There is one entry per enum value below LEAD_Max. With the eight values above, Count
        // must equal 8.
        if (LeaderboardPlatformNames.Count != (int)ELeaderboardNames.LEAD_Max)
            Debug.LogError("Not enough leaderboard names for the enum for this platform!!!");
        
    }
    #region AchievementSubmission

    private void AchLog(string LogText)
    {
        Debug.Log("ACH: "+LogText);
    }
    /// <summary>
    /// Make sure the player is authorized. This will often actually check or display the login UI for GPG
    /// </summary>
    /// <param name="bForceAuthenticate"></param>
    public bool VerifyAuthenticated(bool bForceAuthenticate=false)
    {
        if (bIsLoggedIn)
        {
			Debug.LogError("Verify authenticated success!");
            // The leaderboard name table is rebuilt on every successful check. Callers index into
            // it right after this returns true, so it must exist at that point.
            InitializeLeaderboardPlatformNames();
            return true;
        }
		Debug.LogError("Verify authenticated not logged in!");
        
        bool CancelledOver = GooglePlayHasEverCancelled();
		Debug.LogError("Has ever cancelled is " + CancelledOver);

        // Sign-in is only started here. The result arrives later through GooglePlayAuthenticated,
        // so this call still returns false.
        if (!CancelledOver || bForceAuthenticate)
        {
            GooglePlayAuthenticate();
        }
        return false;
    }

    /// <summary>
    /// Return whether the player has declined GPG or a nuance to the player having declined
    /// </summary>
    public bool GooglePlayHasEverCancelled()
    {
        bool bCancelled = GooglePlayHasCancelled();
        bool bSaveFileSaysCancelled = PreviewLabs.SaveSystem.GetInt("GooglePlayCancelled",0)==1;

        //if the player has authenticated before at any place that is keeping track, there isn't really a valid cancellation from them
        bool bHasAuthenticateBefore   = PreviewLabs.SaveSystem.GetInt("GooglePlayAuthenticatedOnce",0)==1;
        if (bHasAuthenticateBefore == true)
        {
            // Once the player has signed in at least once, the stored flag follows the bridge
            // result or the flag's earlier value. It never goes back to 0 while either of them
            // says cancelled.
            PreviewLabs.SaveSystem.SetInt("GooglePlayCancelled", (bCancelled || bSaveFileSaysCancelled) ? 1 : 0);

        }
        else
        {
            // Until a first successful sign-in, the stored flag follows the bridge's report.
            PreviewLabs.SaveSystem.SetInt("GooglePlayCancelled", bCancelled ? 1 : 0);
        }
        SaveSystem.Flush();
        // The result combines the bridge and the stored flag as they were read at the top, before
        // either write above.
        return (bCancelled || bSaveFileSaysCancelled);
    } 
    /// <summary>
    /// This is called by the java system to respond to whether the login attempt succeeded or not
    /// </summary>
    /// <param name="bValidAuthentication"></param>
    public void GooglePlayAuthenticated(bool bValidAuthentication)
    {
        // Called from the Java side when a sign-in attempt ends. A failed attempt also clears any
        // earlier logged-in state.
        bIsLoggedIn = bValidAuthentication;
        if (bValidAuthentication)
        {
             // Recording one success changes how the cancel flag is stored from now on, in
             // GooglePlayHasEverCancelled.
             PreviewLabs.SaveSystem.SetInt("GooglePlayAuthenticatedOnce", 1);
             SaveSystem.Flush();
        }
        // Called for its side effect of updating and flushing the stored cancel flag. The return
        // value is not used.
        GooglePlayHasEverCancelled();

        // Runs whether or not sign-in succeeded.
        GooglePlayCheckAchievements();//go ahead and get the achievements!

        // A pending request is replayed only after a successful sign-in. After a failure it stays
        // cached for the next attempt.
        if (bValidAuthentication && PendingTransaction != PendingTransactionType.Pending_None)
        {
            HandlePendingTransaction();
        }
    }

    public void HandlePendingTransaction()
    {
        // Each replay goes back through the public entry point. That entry point sets the pending
        // state again and checks sign-in again before it calls the bridge.
        switch (PendingTransaction)
        {
            case PendingTransactionType.Pending_ShowLeaderboards:
                ShowLeaderboards(CachedLeaderboard);
                break;
            case PendingTransactionType.Pending_SubmitScore:
                SubmitScoreToRemoteSystem(CachedScoreName, CachedScore, CachedLeaderboard);
                break;
            case PendingTransactionType.Pending_UnlockAchievement:
                UnlockAchievementInternal(CachedACHName);
                break;
            case PendingTransactionType.Pending_CheckAchievement:
                GooglePlayCheckAchievementsInternal();
                break;
        }
    }

    /// <summary>
    /// Submit a leaderboard score
    /// </summary>
    /// <param name="Name">The leaderboard name</param>
    /// <param name="Score">the Score to submit</param>
    public void SubmitScoreToRemoteSystem(string Name, int Score, ELeaderboardNames Leaderboard)
    {
        // The request is recorded as pending before the sign-in check, so that a sign-in still in
        // progress can replay it from GooglePlayAuthenticated. There is only one pending slot: a
        // later request of any kind replaces this one before it runs.
        PendingTransaction = PendingTransactionType.Pending_SubmitScore;
        // The name is only cached so that the pending replay can pass it back in. It is not sent
        // to the service.
        CachedScoreName = Name;//no trackings needed as we dont actually do anything with it
        CachedScore = Score;
        CachedLeaderboard = Leaderboard;
        // Passing false means a player who has declined sign-in is not prompted again, and the
        // score stays pending until some later sign-in succeeds.
        if (VerifyAuthenticated(false))//not running pending transaction here. that will happen after a sucesssfull login
        {
            // Cleared only on the signed-in path. Otherwise the request would be replayed a second
            // time after the next successful sign-in.
            PendingTransaction = PendingTransactionType.Pending_None;
            // LeaderboardPlatformNames is filled only by VerifyAuthenticated returning true, so
            // this lookup relies on that call just above.
            GooglePlaySubmitScore(LeaderboardPlatformNames[Leaderboard], Score);
        }
    }
    /// <summary>
    /// Show the leaderboard page for google play
    /// </summary>
    public void ShowLeaderboards(ELeaderboardNames Leaderboard)
    {
        PendingTransaction = PendingTransactionType.Pending_ShowLeaderboards;
        CachedLeaderboard = Leaderboard;
        // Passes true, so opening a leaderboard prompts sign-in even after the player has declined
        // it before, unlike score submission and unlocking.
        if (VerifyAuthenticated(true))
        {
            PendingTransaction = PendingTransactionType.Pending_None;
            GooglePlayShowLeaderboard(LeaderboardPlatformNames[Leaderboard]);
        }
    }

    public void UnlockAchievementInternal(string Name)
    {
        PendingTransaction = PendingTransactionType.Pending_UnlockAchievement;
        CachedACHName = Name;
        if (VerifyAuthenticated())//not running pending transaction here. that will happen after a sucesssfull login
        {
            PendingTransaction = PendingTransactionType.Pending_None;
            GooglePlayUnlockAchievement(Name);
        }
    }

    /// <summary>
    /// Fill local lists with google play lists
    /// </summary>
    public void GooglePlayCheckAchievementsInternal()
    {
        PendingTransaction = PendingTransactionType.Pending_CheckAchievement;
        if (VerifyAuthenticated())//not running pending transaction here. that will happen after a sucesssfull login
        {
            PendingTransaction = PendingTransactionType.Pending_None;
            GooglePlayCheckAchievements();
        }
    }

    public string GetExternalLeaderboardString()
    {
        return "Google Play";
    }

    public bool UserOwnsDLC(DLCItems item)
    {
        Debug.LogError("UserOwnsDLC not yet implemented for Android!");
        return false;
    }
    #endregion
}
