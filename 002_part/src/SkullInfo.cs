/*
 * Tracks skull counts against their goals and keeps them in the save table under "Skulls" as a
 * comma list in array order. Awake publishes the instance and reads the saved counts back by
 * position. Every Increment overload passes into the four-argument one, which caps the matching
 * counts at their goals and stores the whole list again.
 */
using System;
using System.Linq;
using UnityEngine;

public enum eSkull { Start, Travel, Travel_Fast, Travel_Slow, Travel_Max_Rations, Travel_Min_Rations, Travel_No_Rest, Travel_No_Scavenge, Travel_No_Stop, Heal_Incapped }

/// <summary>
/// A skull of endless mode: earned when its count reaches its goal.
/// </summary>
[Serializable]
public class Skull
{
    public eSkull type;
    public int goal;
    public int count;
}

/// <summary>
/// The skulls in play. A skull counts only in endless mode, unless forced; the counts are saved.
/// </summary>
public class SkullInfo : MonoBehaviour
{
    private static SkullInfo instance;
    public Skull[] ActiveSkulls;

    public static SkullInfo Instance
    {
        get { return instance; }
    }

    public bool bAllEarned
    {
        // True for an empty ActiveSkulls, since All holds over no elements.
        get { return ActiveSkulls.All(s => s.count >= s.goal); }
    }

    void Awake()
    {
        instance = this;
        string counts = string.Empty;
        Stats.SerializeString("Skulls", ref counts, false);
        // Counts match skulls by position, so "3,0,5" gives the first three skulls 3, 0 and 5.
        // Skulls past the saved list keep their Inspector counts, and extra saved numbers are
        // ignored.
        string[] saved = counts.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < ActiveSkulls.Length && i < saved.Length; i++)
        {
            ActiveSkulls[i].count = int.Parse(saved[i]);
        }
    }

    public void Increment(eSkull type)
    {
        Increment(type, 1, false);
    }

    public void Increment(eSkull type, int amount)
    {
        Increment(type, amount, false);
    }

    public void Increment(eSkull type, bool force)
    {
        Increment(type, 1, force);
    }

    public void Increment(eSkull type, int amount, bool force)
    {
        if (!Stats.Endless && !force)
        {
            return;
        }
        foreach (Skull skull in ActiveSkulls.Where(s => s.type == type))
        {
            // Capped at the goal: with goal 5, count 4 and amount 3 the count becomes 5.
            skull.count = Math.Min(skull.goal, skull.count + amount);
        }
        string counts = string.Join(",", ActiveSkulls.Select(s => s.count));
        // Only the in-memory table changes; the file is written at the next flush.
        Stats.SerializeString("Skulls", ref counts, true);
    }
}
