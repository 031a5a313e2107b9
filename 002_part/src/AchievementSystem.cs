/*
 * Tracks a counter for each achievement against its unlock threshold and stores all counters as
 * one semicolon-separated string of integers under the "AchievementsOffline" key through
 * Stats.SerializeString. The constructor builds the lookup from the fixed table, and
 * InitializeProgress must run before any progress call, because it loads or creates the stored
 * string and fills the progress dictionary. UpdateProgress and UpdateAchievementWithNetDataPercent
 * change one counter, then rebuild the whole string in enum order and save it. Platform IDs
 * attached with SetPlatformDataForAchievement let progress reported by the platform be matched
 * back to an achievement. Static helpers convert between the string format and a dictionary for
 * cloud data.
 */
using UnityEngine;
using System.Collections.Generic;


public class AchievementSystem {

    /// <summary>
    /// Player-facing message set by InitializeProgress when stored progress is damaged; it is
    /// static, so every instance shares it, and it stays empty while every entry parses.
    /// </summary>
    public static string AchievementErrorString = string.Empty;
    /// <summary>
    /// Sentinel that GetAchievementData returns for unknown names; its ACH_Max name and unlockValue
    /// of -1 mark it, and callers compare against it to detect a failed lookup.
    /// </summary>
    private readonly OrganTrailAchievement ERROR = new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_Max, unlockValue = -1 };

	/// <summary>
	/// Lookup from name to definition, built from achievementList; platformData is added to its
	/// entries later.
	/// </summary>
	Dictionary<AchievementManager.EAchievementNames, OrganTrailAchievement> achievements;
	/// <summary>
	/// Current counts; after InitializeProgress it holds a key for every enum value below ACH_Max,
	/// including values that have no entry in the lookup.
	/// </summary>
	Dictionary<AchievementManager.EAchievementNames, int> achievementProgress;

	/// <summary>
	/// unlockValue is the number of UpdateProgress calls needed to unlock, so 1 means a single
	/// event unlocks it and 500 needs 500 increments.
	/// </summary>
	private readonly List<OrganTrailAchievement> achievementList = new List<OrganTrailAchievement>
	{
		new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_GraveRobber,		unlockValue = 30},
		new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_Zombicide,			unlockValue = 500},
		new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_TrueSurvivor,		unlockValue = 1},
		new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_Overstocked,			unlockValue = 1},
		new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_ThisCarsLemon,		unlockValue = 1},
		new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_ICantDoIt,			unlockValue = 1},
        new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_IKnowAGuy,			unlockValue = 1},
        new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_ChuckNorris,         unlockValue = 1},
        new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_PimpYourCar,         unlockValue = 1},
        new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_BigBoss,             unlockValue = 1},
        new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_Slueth,              unlockValue = 20},
        new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_MakeTheCall,         unlockValue = 1},
        new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_Medic,               unlockValue = 50},
        new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_SilverBullet,        unlockValue = 25},
        new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_DonBillAndPaul,      unlockValue = 1},
        new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_ZombieChewToy,       unlockValue = 20},
        new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_Fording,             unlockValue = 3},
        new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_FatCat,              unlockValue = 1},
        new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_DejaVu,              unlockValue = 1},
        new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_TakeNoPrisoners,     unlockValue = 1},
        new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_ThereCanBeOnlyOne,   unlockValue = 1},
        new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_TraderJoses,         unlockValue = 1},
        new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_NightLivingDev,      unlockValue = 1},
        new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_Penniless,			unlockValue = 1},
		new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_LifeOtherSide,		unlockValue = 1},
		new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_ScavengerPro,		unlockValue = 1},
		new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_Marathon,			unlockValue = 5},
		new OrganTrailAchievement { achievement = AchievementManager.EAchievementNames.ACH_TheLoner,			unlockValue = 1}
	};

	public AchievementSystem()
    {
		achievements = new Dictionary<AchievementManager.EAchievementNames, OrganTrailAchievement>();
		achievementProgress = new Dictionary<AchievementManager.EAchievementNames, int>();

		
		
		//constructs the lookup table
		achievements.Clear();
		// Dictionary.Add throws on a duplicate key, so each achievement may appear in the list
		// only once.
		for(int i = 0; i < achievementList.Count; ++i)
		{
			OrganTrailAchievement temp = achievementList[i];
			achievements.Add(temp.achievement, temp);
		}
	}

	public void InitializeProgress(bool bRetry = false)
    {
		string achivementProgressString = string.Empty;
		// Passing false reads the stored string into the variable instead of writing it.
		Stats.SerializeString("AchievementsOffline", ref achivementProgressString, false);

		// On first run it writes one zero entry per achievement; three achievements would give
		// "0;0;0;".
		if (string.IsNullOrEmpty(achivementProgressString))
		{
			for (int ndx = 0; ndx < (int)AchievementManager.EAchievementNames.ACH_Max; ++ndx)
			{
				AchievementManager.EAchievementNames achievement = (AchievementManager.EAchievementNames)ndx;
				achievementProgress[achievement] = 0;
				achivementProgressString += achievementProgress[achievement].ToString() + ";";
			}

			Stats.SerializeString("AchievementsOffline", ref achivementProgressString, true);
		}

		// Every entry ends with a semicolon, so the last split element is empty: "4;0;" splits
		// into "4", "0" and "", and only Length - 1 elements are real entries.
		string[] splitStrings = achivementProgressString.Split(';');

		for(int i = 0; i < (int)AchievementManager.EAchievementNames.ACH_Max; ++i)
		{
			AchievementManager.EAchievementNames achievement = (AchievementManager.EAchievementNames)i;
			// A missing entry sets it and every later achievement to zero, writes a full string back
			// and then stops.
			if(i < splitStrings.Length - 1)
			{
				int progress = 0;
				// An unparseable entry becomes zero and sets the error message, and the loop goes
				// on to the next entry.
				if (int.TryParse(splitStrings[i], out progress))
				{
					achievementProgress[achievement] = progress;
				}
				else
                {
                    achievementProgress[achievement] = 0;
                    // The first bad entry sets the singular message; any later one replaces it
                    // with the plural message.
                    if(AchievementErrorString != string.Empty)
                    {
                        AchievementErrorString = "Some achievements in your save file were corrupted.  These may recover automatically.";
                    }
                    else
                    {
                        AchievementErrorString = "An achievement in your save file was corrupted.  These may recover automatically.";
                    }

					Debug.LogError("Achievement string has bad data! " + achievement + " value " + splitStrings[i]);
				}
            }
            else
            {
                for (int innerNdx = i; innerNdx < (int)AchievementManager.EAchievementNames.ACH_Max; ++innerNdx)
                {
                    AchievementManager.EAchievementNames currentAchievement = (AchievementManager.EAchievementNames)innerNdx;
                    achievementProgress[currentAchievement] = 0;
                }

                AchievementErrorString = "Your achievements in your save file were corrupted.  These may recover automatically.";
                Debug.LogError("Achievement string is shorter then the list of achievements!");
                // Only the first call rewrites and retries, so the recursion stops after one extra
                // pass. The rewritten string has an entry for every achievement, so the second
                // pass reads it in full.
                if (bRetry == false)
                {
                    //reserialize the corrupted string.
                    string fixString = ConstructAchievementString();
                    Stats.SerializeString("AchievementsOffline", ref fixString, true);
                    PreviewLabs.SaveSystem.Flush(true);

                    //retry..
                    InitializeProgress(true);
                }

				// The remaining counters are already zero, and after a retry the second pass has
				// already filled them, so this loop must not continue.
				break;
            }
		}
	}

	//for deserialize from cloud!
	public static Dictionary<AchievementManager.EAchievementNames, int> DeserializeAchievements(string achievementStr)
	{
		// Position i becomes enum value i. Entries that fail to parse are skipped, so the result
		// can lack keys, and SerializeAchievementData would throw on such a table.
		Dictionary<AchievementManager.EAchievementNames, int> achievementTable = new Dictionary<AchievementManager.EAchievementNames, int>();

		string[] splitStrings = achievementStr.Split(';');

		for(int i = 0; i < splitStrings.Length - 1; ++i)
		{
			AchievementManager.EAchievementNames achievement = (AchievementManager.EAchievementNames)i;

			int progress = 0;
			if (int.TryParse(splitStrings[i], out progress))
			{
				achievementTable.Add(achievement, progress);
			}
		}

        return achievementTable;
	}

	/// <summary>
	/// The table must contain every enum value below ACH_Max, or the indexer throws
	/// KeyNotFoundException. The output has the same format as the stored string.
	/// </summary>
	public static string SerializeAchievementData( Dictionary<AchievementManager.EAchievementNames, int> achievementTable)
	{
		string serializedData = string.Empty;

		for(int ndx = 0; ndx < (int)AchievementManager.EAchievementNames.ACH_Max; ++ndx)
		{
			AchievementManager.EAchievementNames achievement = (AchievementManager.EAchievementNames)ndx;
			serializedData += achievementTable[achievement].ToString() + ";";
		}

		return serializedData;
	}

    /// <summary>
    /// Rebuilds the stored format from the in-memory counts in enum order, so it needs
    /// InitializeProgress to have filled every key.
    /// </summary>
    private string ConstructAchievementString()
    {
        string achivementProgressString = string.Empty;

        for (int ndx = 0; ndx < (int)AchievementManager.EAchievementNames.ACH_Max; ++ndx)
        {
            AchievementManager.EAchievementNames achievement = (AchievementManager.EAchievementNames)ndx;
            int value = achievementProgress[achievement];
            achivementProgressString += value.ToString() + ";";
        }

        return achivementProgressString;
    }

    public OrganTrailAchievement GetAchievementData(AchievementManager.EAchievementNames name)
    {
        // Values at or above ACH_Max, and names missing from achievementList, get the ERROR
        // sentinel.
        if((int)name < (int)AchievementManager.EAchievementNames.ACH_Max && achievements.ContainsKey(name))
            return achievements[name];

        return ERROR;
    }

	//call this when the Achievement registry has been populated...
	public void SetPlatformDataForAchievement(AchievementManager.EAchievementNames achievement, object data)
	{
		// The indexer throws if the name is not in the lookup.
		OrganTrailAchievement modAchievement = achievements[achievement];
		modAchievement.platformData = data;
		achievements[achievement] = modAchievement;
	}

	public AchievementManager.EAchievementNames GetAchievementNameForPlatformID(object PlatformDecoratedAchievementID)
	{
		// Linear scan that returns the first definition whose platform data matches, or ACH_Max
		// when none does.
		foreach(KeyValuePair<AchievementManager.EAchievementNames, OrganTrailAchievement> pair in achievements)
		{
			if(Platform.DecoratedAchievementsAreEqual(PlatformDecoratedAchievementID, pair.Value.platformData))
			{
				return pair.Value.achievement;
			}
		}
        return AchievementManager.EAchievementNames.ACH_Max;
	}

	public void UpdateAchievementWithNetDataPercent(object PlatformDecoratedAchievementID, float PercentCompleted)
	{
		AchievementManager.EAchievementNames achievementName = GetAchievementNameForPlatformID(PlatformDecoratedAchievementID);
		if(achievementName != AchievementManager.EAchievementNames.ACH_Max)
		{
			OrganTrailAchievement achievement = GetAchievementData(achievementName);
			int currentValue = GetProgress(achievement.achievement);
			// Progress as a fraction is used only for the log; for example, 10 of 25 gives 0.4.
			float currentPercentCompleted = (float)currentValue/(float)achievement.unlockValue;
			Debug.Log("Progress for " + achievementName.ToString() + " is currently " + currentPercentCompleted + " and we are attempting to update to " + PercentCompleted);
			//slam it.
			achievementProgress[achievementName] = (int)(PercentCompleted * achievement.unlockValue);

			//reserialize the achievement array
			string achievementProgressString = ConstructAchievementString();
			// Saved without the SaveSystem.Flush that the retry path in InitializeProgress uses.
			Stats.SerializeString("AchievementsOffline", ref achievementProgressString, true);
		}
	}

	public void UpdateProgress(AchievementManager.EAchievementNames achievement)
	{
		OrganTrailAchievement temp = GetAchievementData(achievement);
        if (temp != ERROR)
        {
            // Throws if InitializeProgress has not filled the counters yet.
            int currentValue = achievementProgress[achievement];
            // Counting stops at the threshold. With Marathon at 5, the fifth call reaches 5 and
            // unlocks it, and a sixth call changes nothing.
            if (currentValue < temp.unlockValue)
            {
                ++currentValue;
                Debug.Log("Progress for " + achievement.ToString() + ": " + currentValue);
                if (currentValue >= temp.unlockValue)
                {
                    // Runs only on the increment that reaches the threshold, so it fires once
                    // until the counter is reset.
                    Platform.UnlockAchievement(temp);
                }
                achievementProgress[achievement] = currentValue;

                //reserialize the achievement array
                string achievementProgressString = ConstructAchievementString();
                // Every increment is written to storage at once.
                Stats.SerializeString("AchievementsOffline", ref achievementProgressString, true);
            }
        }
        else
		{
			Debug.LogError("Error calling UpdateProgress on achievement: " + achievement.ToString());
		}
	}

	public void ResetProgress(AchievementManager.EAchievementNames achievement, bool bForce = false)
	{
		OrganTrailAchievement temp = GetAchievementData(achievement);
        if (temp != ERROR)
        {
            //if we get a partial amount but not all, we need to set it to 0, or not unlockable...
            int currentValue = achievementProgress[achievement];
            // Completed counters are kept unless bForce is set. This method does not save, so the
            // reset reaches storage only when a later change rebuilds and saves the string.
            if (currentValue < temp.unlockValue || true == bForce)
            {
                achievementProgress[achievement] = 0;

                Debug.Log("Progress reset for " + achievement.ToString() + ": " + achievementProgress[achievement]);
            }
            else
            {
                Debug.Log("Progress not reset for " + achievement.ToString() + " because it has already been unlocked.");
            }
        }
        else
		{
			Debug.LogError("Error calling ResetProgress on achievement: " + achievement.ToString());
		}
	}

	public int GetProgress(AchievementManager.EAchievementNames achievement)
	{
		int progress = 0;
		OrganTrailAchievement temp = GetAchievementData(achievement);
        if (temp != ERROR)
        {
            // Unknown names return 0 after logging an error.
            progress = achievementProgress[achievement];
        }
        else
		{
			Debug.LogError("Error calling GetProgress on achievement: " + achievement.ToString());
		}
		return progress;
	}

	//For Debugging PURPOSES ONLY
	public string DumpProgressString()
	{
		string retString = string.Empty;
		// Entries follow dictionary enumeration order; names missing from the lookup show "/-1"
		// from the ERROR sentinel.
		foreach(KeyValuePair<AchievementManager.EAchievementNames, int> pair in achievementProgress)
		{
			OrganTrailAchievement temp = GetAchievementData(pair.Key);
			retString += pair.Key.ToString() + ": " + pair.Value + "/" + temp.unlockValue + "\n";
		}
		return retString;
	}
}
