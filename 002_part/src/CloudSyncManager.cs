using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PreviewLabs;

/// <summary>
/// Builds and merges the data kept in the cloud: the global data (slot -1) and each save slot's.
/// </summary>
public class CloudSyncManager
{
    /// <summary>
    /// The saved values that are not per save slot.
    /// </summary>
    public Hashtable GenerateGlobalSaveData()
    {
        Hashtable global = new Hashtable();
        foreach (string key in Stats.GlobalKeys.Where(SaveSystem.HasKey))
        {
            global[key] = SaveSystem.GetString(key);
        }
        return global;
    }

    /// <summary>
    /// Local settings win; achievements keep the higher progress of each, and unlocks and
    /// tombstones those of either copy.
    /// </summary>
    public Hashtable MergeGlobalData(Hashtable local, Hashtable cloud)
    {
        Hashtable merged = new Hashtable(cloud);
        foreach (string key in local.Keys)
        {
            string mine = (string)local[key];
            string theirs = cloud.ContainsKey(key) ? (string)cloud[key] : null;
            if (theirs != null && key == "AchievementsOffline")
            {
                Dictionary<AchievementManager.EAchievementNames, int> a = AchievementSystem.DeserializeAchievements(mine);
                Dictionary<AchievementManager.EAchievementNames, int> b = AchievementSystem.DeserializeAchievements(theirs);
                Dictionary<AchievementManager.EAchievementNames, int> best = new Dictionary<AchievementManager.EAchievementNames, int>();
                for (int i = 0; i < (int)AchievementManager.EAchievementNames.ACH_Max; i++)
                {
                    AchievementManager.EAchievementNames name = (AchievementManager.EAchievementNames)i;
                    best[name] = Math.Max(a.ContainsKey(name) ? a[name] : 0, b.ContainsKey(name) ? b[name] : 0);
                }
                mine = AchievementSystem.SerializeAchievementData(best);
            }
            else if (theirs != null && Stats.UnlockKeys.Contains(key))
            {
                char[] either = mine.PadRight(theirs.Length, '0').ToCharArray();
                for (int i = 0; i < theirs.Length; i++)
                {
                    either[i] = theirs[i] == '1' ? '1' : either[i];
                }
                mine = new string(either);
            }
            merged[key] = mine;
        }
        return merged;
    }

    public IEnumerator PullGlobalData(Action<Hashtable> OnSuccess, Action<string> OnFailure)
    {
        return Pull(-1, (string data) => OnSuccess(SaveSystem.Deserialize(data)), OnFailure);
    }

    /// <summary>
    /// Compares a slot's cloud copy with the local one: OnComplete(differs, local, cloud). Without a
    /// cloud copy there is nothing to conflict with.
    /// </summary>
    public IEnumerator PullSaveDataOnFileSelect(int slot, Action<bool, Hashtable, Hashtable> OnComplete)
    {
        Hashtable local = GenerateLocalSaveSlotData(slot);
        return Pull(slot, (string data) =>
        {
            Hashtable cloud = SaveSystem.Deserialize(data);
            OnComplete(SaveSystem.Serialize(cloud) != SaveSystem.Serialize(local), local, cloud);
        }, (string reason) =>
        {
            UnityEngine.Debug.Log("pull save slot " + slot + " failed: " + reason);
            OnComplete(false, local, null);
        });
    }

    IEnumerator Pull(int slot, Action<string> OnSuccess, Action<string> OnFailure)
    {
        yield return CoreStuff.Instance.StartCoroutine(Platform.PullCloudSave(slot, OnSuccess, OnFailure));
    }

    /// <summary>
    /// The values of one save slot: their keys end with the slot's number.
    /// </summary>
    public Hashtable GenerateLocalSaveSlotData(int slot)
    {
        Hashtable slotData = new Hashtable();
        foreach (string key in SaveSystem.Keys().Where(k => k.EndsWith(slot.ToString()) && !Stats.GlobalKeys.Contains(k)))
        {
            slotData[key] = SaveSystem.GetString(key);
        }
        return slotData;
    }
}
