/*
 * Shows top-ten high score lists, either from the locally saved arrays or from an online or
 * friends leaderboard, and redraws every frame in Update. Choosing a mode resets the page range
 * and calls InitializeMyRank, which first asks for the player's own entry. After a short delay,
 * FetchHighScore then asks for the current page. OnScoresRetrieved or OnScoresFailure fill Names,
 * Scores, leaderboardEntries and errorString and clear isLoading. The paging buttons move the
 * range held by leaderboardData and fetch again, while hsLocation, bIsCampaign and difficulty
 * together choose both the titles and the leaderboard name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HighScore : MonoBehaviour
{
    enum HighScoreLocation
    {
        Local,
        Online,
        Friends,
    };

    private static HighScore instance;
    public GameObject modeSelect;
    public GameObject onlineSelect;
    public GameObject onlineNav;
    public UIButton onlineButton;
    public UIButton backTen;
    public UIButton backHundred;
    public UIButton forwardTen;
    public UIButton forwardHundred;
    public UIButton endlessButton;
    public UIButton myBest;

    public SpriteText title;
    public SpriteText names;
    public SpriteText scores;

    public SpriteText message;

    public static HighScore Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// False means endless mode. Difficulty is then ignored but kept for the next campaign pick.
    /// </summary>
    bool bIsCampaign;
    /// <summary>
    /// Campaign difficulty runs from 1 (Easy) to 4 (Suicide) and starts at 1.
    /// </summary>
    int difficulty = 1;

    HighScoreLocation hsLocation;

    /// <summary>
    /// Hides itself right after registering, so it stays reachable through Instance while closed
    /// and is shown by being activated.
    /// </summary>
    void Awake()
    {
        instance = this;

        gameObject.SetActive(false);

        hsLocation = HighScoreLocation.Local;
        bIsCampaign = true;
        ResetNamesAndScores();

        // Created once here and kept across enables, so the paging range persists between visits
        // until a mode button resets it.
        leaderboardData = new LeaderboardData();
    }

    /// <summary>
    /// Each opening returns to the local campaign list but keeps the last chosen difficulty.
    /// </summary>
    void OnEnable()
    {
        errorString = string.Empty;

        hsLocation = HighScoreLocation.Local;
        bIsCampaign = true;

        onlineNav.SetActive(false);
        ResetNamesAndScores();

        // The online button appears only where the platform has network boards. It opens an
        // in-game filter where boards are shown in-game, and otherwise carries the platform's
        // external-board label.
        if (Platform.HasNetworkLeaderboards())
        {
            onlineButton.gameObject.SetActive(true);
            if (Platform.DisplaysNetworkLeaderboards())
            {
                onlineButton.Text = "Filter";
            }
            else
            {
                onlineButton.Text = Platform.GetExternalLeaderboardString();
            }
        }
        else
        {
            onlineButton.gameObject.SetActive(false);
        }

        message.Text = string.Empty;
    }

    void Update()
    {
        UpdateDisplay();
    }

    /// <summary>
    /// Only the first ten entries are copied into Names and Scores for display. The full list is
    /// kept to decide whether a further page exists.
    /// </summary>
    void OnScoresRetrieved(List<IPlatformLeaderboardEntry> entries, int leaderboardCount)
    {
        Debug.Log("Scores retrieved. Count: " + entries.Count);
        errorString = string.Empty;
        ResetNamesAndScores();
        // For example, 14 entries give min(14, 10) = 10 copied rows, and 4 entries give 4.
        int count = Mathf.Min(entries.Count, 10);

        for (int i = 0; i < count; ++i)
        {
            IPlatformLeaderboardEntry curEntry = entries[i];

            Names[i] = curEntry.Username;
            Scores[i] = curEntry.Score;
        }

        leaderboardEntries = entries;
        totalLeaderboardCount = leaderboardCount;

        isLoading = false;
    }

    void OnScoreSubmitted(IPlatformLeaderboardEntry entry)
    {
        Debug.Log("Submitted " + entry.Rank + ". " + entry.Username + ": " + entry.Score);
    }

    /// <summary>
    /// The reason replaces the rows on screen until a new fetch clears it.
    /// </summary>
    void OnScoresFailure(string failureReason)
    {
        Debug.LogWarning(failureReason);
        errorString = failureReason;
        isLoading = false;
    }

    /// <summary>
    /// Set when a request starts and cleared by either callback, while loadTimer and ellipsesCount
    /// animate the dots during the wait.
    /// </summary>
    bool isLoading = false;
    float loadTimer;
    int ellipsesCount = 1;

    LeaderboardData leaderboardData = null;
    int totalLeaderboardCount = 0;
    List<string> Names = new List<string>();
    List<int> Scores = new List<int>();
    /// <summary>
    /// Holds the last received page and is cleared when the player's own entry arrives, so forward
    /// paging stays off until a page loads.
    /// </summary>
    List<IPlatformLeaderboardEntry> leaderboardEntries = new List<IPlatformLeaderboardEntry>();
    string errorString = string.Empty;

    public void UpdateDisplay()
    {
        // The loading view applies only to network lists, and the local list draws at once even
        // while a request is pending.
        if (isLoading && hsLocation != HighScoreLocation.Local)
        {
            // Every paging button and My Best are switched off while a request is pending.
            backTen.controlIsEnabled = false;
            backHundred.controlIsEnabled = false;
            forwardTen.controlIsEnabled = false;
            forwardHundred.controlIsEnabled = false;
            myBest.controlIsEnabled = false;

            int rangeStart;
            int rangeSize;
            leaderboardData.GetRange(out rangeStart, out rangeSize);

            string onlineString = "Online ";
            if (hsLocation == HighScoreLocation.Friends)
                onlineString = "Friends ";
            // The title shows the 1-based span, e.g. a start of 11 with a size of 10 reads "11 -
            // 20".
            title.Text = onlineString +  DiffString() + "\n" + rangeStart + " - " + (rangeStart + (rangeSize - 1));
            names.Text = "Loading";

            loadTimer += Time.deltaTime;
            if (loadTimer > 0.25f)
            {
                // Counts 1, 2, 3, then (3 + 1) % 4 = 0 is raised back to 1, so one to three dots
                // cycle every quarter second.
                ellipsesCount = Mathf.Max(1, (ellipsesCount + 1) % 4);
                loadTimer = 0f;
            }

            string dots = string.Empty;

            for (int i = 0; i < ellipsesCount; ++i)
            {
                dots = dots + ".";
            }

            scores.Text = dots;
        }
        else
        {
            onlineNav.SetActive(true);

            int rangeStart;
            int rangeSize;
            leaderboardData.GetRange(out rangeStart, out rangeSize);

            // The range start is 1-based, so back paging turns on only past the first page.
            if (rangeStart > 1)
            {
                backTen.controlIsEnabled = true;
                backHundred.controlIsEnabled = true;
            }
            else
            {
                backTen.controlIsEnabled = false;
                backHundred.controlIsEnabled = false;
            }

            // A full page of entries means more may follow, and a short page marks the end.
            if (leaderboardEntries.Count >= rangeSize)
            {
                forwardTen.controlIsEnabled = true;
                forwardHundred.controlIsEnabled = true;
            }
            else
            {
                forwardTen.controlIsEnabled = false;
                forwardHundred.controlIsEnabled = false;
            }

            // A rank of -1 means the player's own entry was not found.
            myBest.controlIsEnabled = (myRank > 0);

            if (hsLocation == HighScoreLocation.Local)
            {
                onlineNav.SetActive(false);

                string total = string.Empty, total2 = string.Empty;

                message.Text = string.Empty;

                title.Text = "Local " + DiffString() + " Top 10";

                string[] scoreNames;
                int[] intScores;
                // The local arrays must hold at least ten entries, because the loop below reads
                // indices 0 to 9.
                GetLocalHighScoreData(bIsCampaign, difficulty, out scoreNames, out intScores);

                for (int i = 0; i < 10; i += 1)
                {
                    total = total + scoreNames[i] + "\n";
                    total2 = total2 + intScores[i] + "\n";
                }

                names.Text = total;
                scores.Text = total2;
            }
            else
            {
                string total = string.Empty, total2 = string.Empty;
                int rangeStart2, rangeSize2;
                leaderboardData.GetRange(out rangeStart2, out rangeSize2);

                // Shows the smaller of the page size and the entries received, e.g. a size of 10
                // and 4 entries show 4 rows.
                int showScoreCount = Mathf.Min(rangeSize2, leaderboardEntries.Count);

                string onlineString = "Online ";
                if (hsLocation == HighScoreLocation.Friends)
                {
                    onlineString = "Friends ";
                }
                string topText = onlineString + DiffString() + "\n" + rangeStart2 + " - " + (rangeStart2 + (rangeSize2 - 1)); 

                // An error replaces the rows, and the name and score columns end up empty because
                // total and total2 are never filled.
                if (!string.IsNullOrEmpty(errorString))
                {
                    message.Text = errorString;
                }
                else
                {
                    if (showScoreCount <= 0)
                    {
                        message.Text = "No Scores Found"; 
                        names.Text = string.Empty;
                        scores.Text = string.Empty;
                    }
                    else
                    {
                        for (int i = 0; i < showScoreCount; ++i)
                        {
                            total = total + Names[i] + "\n";
                            total2 = total2 + Scores[i] + "\n";
                        }
                    }
                }

                title.Text = topText;
                names.Text = total;
                scores.Text = total2;
            }
        }
    }

    /// <summary>
    /// Endless ignores difficulty, and a value outside 1 to 4 logs an error and falls back to
    /// "Easy".
    /// </summary>
    public string DiffString()
    {
        if (!bIsCampaign)
        {
            return "Endless";
        }

        switch (difficulty)
        {
            case 1:
                return "Easy";
            case 2:
                return "Normal";
            case 3:
                return "Difficult";
            case 4:
                return "Suicide";
            default:
                Debug.LogError("Should never be reached!");
                return "Easy";
        }
    }

    /// <summary>
    /// Campaign picks the Stats arrays for the difficulty field, and endless picks the endless
    /// arrays. A campaign difficulty outside 1 to 4 leaves both outputs null.
    /// </summary>
    public void GetLocalHighScoreData(bool isCampaign, int diff, out string[] names, out int[] scores)
    {
        names = null;
        scores = null;

        if (isCampaign)
        {
            switch (difficulty)
            {
                case 1:
                    names = Stats.EasyNames;
                    scores = Stats.EasyScores;
                    break;
                case 2:
                    names = Stats.NormalNames;
                    scores = Stats.NormalScores;
                    break;
                case 3:
                    names = Stats.HardNames;
                    scores = Stats.HardScores;
                    break;
                case 4:
                    names = Stats.SuicideNames;
                    scores = Stats.SuicideScores;
                    break;
            }
        }
        else
        {
            names = Stats.EndlessHighNames;
            scores = Stats.EndlessHighScores;
        }
    }

    public void Back()
    {
        GameManager.CloseHighScores();
    }

    /// <summary>
    /// Builds new lists of ten blank names and zero scores, so display code can index 0 to 9 before
    /// any fetch.
    /// </summary>
    public void ResetNamesAndScores()
    {
        Names = new List<string>();
        Scores = new List<int>();

        for (int i = 0; i < 10; ++i)
        {
            Names.Add(string.Empty);
            Scores.Add(0);
        }
    }

    /// <summary>
    /// The endless option can be picked only when the endless expansion is owned.
    /// </summary>
    public void ModeToggle()
    {
        message.Text = string.Empty;
        modeSelect.SetActive(true);

        if (Stats.bOwnsEndlessExpansion)
        {
            endlessButton.controlIsEnabled = true;
        }
        else
        {
            endlessButton.controlIsEnabled = false;
        }
    }

    /// <summary>
    /// Each mode button redraws, closes the picker, returns the range to the first page and
    /// restarts the rank lookup, which in turn leads to the page fetch.
    /// </summary>
    public void Easy()
    {
        bIsCampaign = true;
        difficulty = 1;
        UpdateDisplay();
        modeSelect.SetActive(false);

        leaderboardData.ResetRangeToStart();
        InitializeMyRank();
    }

    public void Medium()
    {
        bIsCampaign = true;
        difficulty = 2;
        UpdateDisplay();
        modeSelect.SetActive(false);

        leaderboardData.ResetRangeToStart();
        InitializeMyRank();
    }

    public void Hard()
    {
        bIsCampaign = true;
        difficulty = 3;
        UpdateDisplay();
        modeSelect.SetActive(false);

        leaderboardData.ResetRangeToStart();
        InitializeMyRank();
    }

    public void Suicide()
    {
        bIsCampaign = true;
        difficulty = 4;
        UpdateDisplay();
        modeSelect.SetActive(false);

        leaderboardData.ResetRangeToStart();
        InitializeMyRank();
    }

    /// <summary>
    /// Leaves difficulty unchanged, so going back to campaign returns to the last chosen
    /// difficulty.
    /// </summary>
    public void Endless()
    {
        bIsCampaign = false;
        UpdateDisplay();
        modeSelect.SetActive(false);

        leaderboardData.ResetRangeToStart();
        InitializeMyRank();
    }

    /// <summary>
    /// Local lists need no request, but the message is cleared first in every case.
    /// </summary>
    private void FetchHighScore()
    {
        message.Text = string.Empty;

        if (hsLocation == HighScoreLocation.Local)
            return;

        isLoading = true;
        errorString = string.Empty;

        if (hsLocation == HighScoreLocation.Friends)
        {
            leaderboardData.PullScores(GetCurrentLeaderboard(), LeaderboardFilterType.Friends,
                OnScoresRetrieved, OnScoresFailure);
        }
        else if (hsLocation == HighScoreLocation.Online)
        {
            leaderboardData.PullScores(GetCurrentLeaderboard(), LeaderboardFilterType.All,
                OnScoresRetrieved, OnScoresFailure);
        }
    }

    /// <summary>
    /// Endless maps to "EndlessScore". Campaign difficulties 1 to 4 map to their own boards, and
    /// any other value maps to the easy board.
    /// </summary>
    private string GetCurrentLeaderboard()
    {
        string result = "EndlessScore";

        if (bIsCampaign)
        {
            switch (difficulty)
            {
                case 1:
                default:
                    result = "CampaignEasy";
                    break;
                case 2:
                    result = "CampaignMedium";
                    break;
                case 3:
                    result = "CampaignHard";
                    break;
                case 4:
                    result = "CampaignSuicide";
                    break;
            }
        }

        return result;
    }

    public void MyBest()
    {
        message.Text = string.Empty;
        if (myRank > 0)
        {
            // Starts the page five places above the player's rank, e.g. rank 37 asks for a page
            // starting at 32.
            leaderboardData.SetStartIndex(myRank - 5);
            FetchHighScore();
        }
    }

    public void BackHundred()
    {
        // The range moves before the fetch, so the request asks for the new page.
        leaderboardData.MoveRange(-100);

        UpdateDisplay();
        FetchHighScore();
    }

    public void BackTen()
    {
        leaderboardData.MoveRange(-10);

        UpdateDisplay();
        FetchHighScore();
    }

    public void ForwardTen()
    {
        int currStart, rangeSize;
        leaderboardData.GetRange(out currStart, out rangeSize);

        // Moves 10 while more scores lie beyond the next step. Otherwise it moves the scores left
        // rounded down to whole pages. For example, with a total of 95 and a start of 91, that
        // gives 4/10*10 = 0, so the last page stays.
        int moveAmount = totalLeaderboardCount > currStart + 10 ? 10 : (totalLeaderboardCount - currStart) / rangeSize * rangeSize;
        // Integer division turns a shortfall smaller than a page into 0, e.g. a total of 95 and a
        // start of 101 give -6 / 10 = 0.
        int clamped = Mathf.Min(10, moveAmount);
        Debug.Log("move : " + clamped);

        leaderboardData.MoveRange(clamped);

        UpdateDisplay();
        FetchHighScore();
    }

    public void ForwardHundred()
    {
        int currStart, rangeSize;
        leaderboardData.GetRange(out currStart, out rangeSize);

        // Same rule as ForwardTen with a step of 100. For example, with a total of 250 and a start
        // of 201, it moves 49/10*10 = 40.
        int moveAmount = totalLeaderboardCount > currStart + 100 ? 100 : (totalLeaderboardCount - currStart) / rangeSize * rangeSize;
        int clamped = Mathf.Min(100, moveAmount);
        Debug.Log("move: " + clamped);
        leaderboardData.MoveRange(clamped);

        UpdateDisplay();
        FetchHighScore();
    }

    public void GetOnlineScores()
    {
        // Platforms that show boards in-game get the local, online and friends chooser, and the
        // others open their own external screen.
        if (Platform.DisplaysNetworkLeaderboards())
        {
            onlineSelect.SetActive(true);
        }
        else
        {
            Platform.OpenExternalLeaderboardScreen();
        }
    }

    public void Local()
    {
        onlineSelect.SetActive(false);
        hsLocation = HighScoreLocation.Local;
        UpdateDisplay();
    }

    public void Online()
    {
        onlineSelect.SetActive(false);
        hsLocation = HighScoreLocation.Online;
        // Looks up the player's rank first, and the page fetch then follows from that lookup.
        InitializeMyRank();
        UpdateDisplay();
    }

    public void Friends()
    {
        onlineSelect.SetActive(false);
        hsLocation = HighScoreLocation.Friends;
        InitializeMyRank();
        UpdateDisplay();
    }

    public void CloseMode()
    {
        modeSelect.SetActive(false);
    }

    public void CloseOnline()
    {
        onlineSelect.SetActive(false);
    }

    private int myRank = -1;

    /// <summary>
    /// Always enters the pending state, but only network lists send the "Me" request. Its callbacks
    /// set myRank and then trigger the page fetch.
    /// </summary>
    private void InitializeMyRank()
    {
        myRank = -1;
        isLoading = true;
        if (hsLocation != HighScoreLocation.Local)
        {
            leaderboardData.PullScores(GetCurrentLeaderboard(), LeaderboardFilterType.Me,
                OnFoundMyLeaderboardScore, OnFindMyScoreFail);
        }
    }

    /// <summary>
    /// A negative totalScores leaves the previous total in place.
    /// </summary>
    private void OnFoundMyLeaderboardScore(List<IPlatformLeaderboardEntry> scores, int totalScores)
    {
        leaderboardEntries.Clear();

        if (totalScores > -1)
        {
            totalLeaderboardCount = totalScores;
        }
        if (scores.Count > 0)
        {
            // The first returned entry is taken as the player's own.
            myRank = scores[0].Rank;
        }
        else
        {
            myRank = -1;
        }
        StartCoroutine(DelayPullScores());
    }

    /// <summary>
    /// Waits 0.2 seconds before requesting the page. It runs as a coroutine on this component, so
    /// the object must be active.
    /// </summary>
    private IEnumerator DelayPullScores()
    {
        yield return new WaitForSeconds(0.2f);
        FetchHighScore();

    }

    /// <summary>
    /// A failed rank lookup still goes on to load the page, with My Best left disabled.
    /// </summary>
    private void OnFindMyScoreFail(string failReason)
    {
        myRank = -1;
        StartCoroutine(DelayPullScores());
    }
}
