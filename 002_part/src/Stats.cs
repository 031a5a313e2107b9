/*
 * Moves the game's state between static fields and the save system's key/value table. Each field
 * goes through a Serialize overload, which turns it into text and calls SerializeString. Called
 * with save true, the same overload stores the field; called with save false, it reads the field
 * back and leaves it as it is when the key is missing. Per-slot keys get the slot number appended
 * by Slot. The Save helpers store a group of keys, then flush the table to disk only when asked.
 */
using System;
using System.Globalization;
using System.Linq;
using PreviewLabs;
using UnityEngine;

/// <summary>
/// The game's state, kept in the save system: the settings, unlocks and high scores, shared by all
/// save slots, and the journey of the current save slot (its keys end with the slot's number).
/// A Save call's bool is flush: true writes the file at once.
/// </summary>
public static partial class Stats
{
    public enum eStickMode { Normal, LeftHanded, SeparateAims, SecondPlayer }

    /// <summary>
    /// Appended to every per-slot key by Slot. Set it before LoadSettings or Save so they read and
    /// write the wanted slot's keys.
    /// </summary>
    public static int CurrentSaveSlot = 0;
    /// <summary>
    /// -1 means no slot awaits conversion; ParseOldSaveToNewMapData sets it back to -1.
    /// </summary>
    public static int UpgradeSaveSlot = -1;

    public static bool Twitter = true;
    public static bool IgnoreCloudSave;
    public static int StickMode;
    public static int StickMode2;
    public static bool MouseOnly;
    public static bool Halloween;
    public static bool bOwnsEndlessExpansion;
    public static bool bOwnsFinalCut;
    /// <summary>
    /// Indexed by the enum's value, one flag for each member below MAX.
    /// </summary>
    public static bool[] skinUnlocks = new bool[(int)eSkin.MAX];
    public static bool[] carUnlocks = new bool[(int)eCar.MAX];
    /// <summary>
    /// Empty until LoadSettings sizes it to the epitaph count.
    /// </summary>
    public static bool[] Tombstones = new bool[0];

    /// <summary>
    /// Ten entries each, holding "---" and 0 until LoadHighScores fills them in place.
    /// </summary>
    public static string[] EasyNames = EmptyNames(), NormalNames = EmptyNames(), HardNames = EmptyNames(), SuicideNames = EmptyNames(), EndlessHighNames = EmptyNames();
    public static int[] EasyScores = new int[10], NormalScores = new int[10], HardScores = new int[10], SuicideScores = new int[10], EndlessHighScores = new int[10];

    public static eCar CarType;
    public static eSkin SkinType;
    /// <summary>
    /// 1 to 4, as the SetDifficulty methods set it, with 1 for the easy setting.
    /// </summary>
    public static int Difficulty = 1;
    public static bool Endless;
    public static bool bTutorial;
    public static int TutorialState = 100;

    /// <summary>
    /// The keys that are not per save slot (the cloud's global data); purchases stay with the store.
    /// </summary>
    public static readonly string[] GlobalKeys = { "MusicVolume", "SfxVolume", "ClickVolume", "Twitter", "IgnoreCloudSave", "StickMode", "StickMode2", "MouseOnly", "Halloween", "SkinUnlocks", "CarUnlocks", "Tombstones", "EasyNames", "EasyScores", "NormalNames", "NormalScores", "HardNames", "HardScores", "SuicideNames", "SuicideScores", "EndlessHighNames", "EndlessHighScores", "AchievementsOffline", "Skulls" };
    /// <summary>
    /// All three are also in GlobalKeys.
    /// </summary>
    public static readonly string[] UnlockKeys = { "SkinUnlocks", "CarUnlocks", "Tombstones" };

    static string[] EmptyNames()
    {
        return Enumerable.Repeat("---", 10).ToArray();
    }

    /// <summary>
    /// save: stores the value under the key; else reads the stored value into it when the key
    /// exists.
    /// </summary>
    public static void SerializeString(string key, ref string value, bool save)
    {
        // A missing key leaves value untouched, so the caller's current value acts as the default.
        if (save)
        {
            SaveSystem.SetString(key, value);
        }
        else if (SaveSystem.HasKey(key))
        {
            value = SaveSystem.GetString(key);
        }
    }

    internal static void Serialize(string key, ref int value, bool save)
    {
        // With save false, the current value's text is the fallback, and a missing key parses back
        // to the same number. Stored text that is not an integer makes TryParse set the value to
        // 0.
        string text = value.ToString(CultureInfo.InvariantCulture);
        SerializeString(key, ref text, save);
        int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
    }

    internal static void Serialize(string key, ref float value, bool save)
    {
        // "R" round-trips, so the text parses back to exactly the same float.
        string text = value.ToString("R", CultureInfo.InvariantCulture);
        SerializeString(key, ref text, save);
        float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    internal static void Serialize(string key, ref bool value, bool save)
    {
        // Stored as "1" or "0"; any other stored text reads as false.
        string text = value ? "1" : "0";
        SerializeString(key, ref text, save);
        value = text == "1";
    }

    internal static void Serialize<T>(string key, ref T value, bool save) where T : struct, Enum
    {
        // Kept as the underlying number: an enum member numbered 2 is stored as "2". A number that
        // no member has is still cast back.
        int number = Convert.ToInt32(value);
        Serialize(key, ref number, save);
        value = (T)Enum.ToObject(typeof(T), number);
    }

    /// <summary>
    /// A flag array as a string of 0s and 1s.
    /// </summary>
    internal static void Serialize(string key, bool[] flags, bool save)
    {
        // Position i is flag i: stored "101" read into five flags gives true, false, true, false,
        // false. Characters past the array's length are ignored.
        string text = new string(flags.Select(f => f ? '1' : '0').ToArray());
        SerializeString(key, ref text, save);
        for (int i = 0; i < flags.Length; i++)
        {
            flags[i] = i < text.Length && text[i] == '1';
        }
    }

    internal static void Serialize(string key, string[] names, bool save)
    {
        // A stored list shorter than the array leaves the later entries as they were, and extra
        // lines are dropped.
        string text = string.Join("\n", names);
        SerializeString(key, ref text, save);
        text.Split('\n').Take(names.Length).ToArray().CopyTo(names, 0);
    }

    internal static void Serialize(string key, int[] numbers, bool save)
    {
        // Same layout with commas; int.Parse throws on an entry that is not a number.
        string text = string.Join(",", numbers);
        SerializeString(key, ref text, save);
        text.Split(',').Take(numbers.Length).Select(int.Parse).ToArray().CopyTo(numbers, 0);
    }

    internal static string Slot(string name)
    {
        // In slot 2, "Fuel" becomes "Fuel2".
        return name + CurrentSaveSlot;
    }

    public static void Save()
    {
        // Stores and flushes the slot, without the cloud copy.
        Save(false, true);
    }

    /// <summary>
    /// Stores the current slot's journey; flush writes the file, saveToCloud the cloud copy too.
    /// </summary>
    public static void Save(bool saveToCloud, bool flush)
    {
        // With flush false, the values are only staged in the table until a later flush writes
        // them.
        SerializeSlot(true);
        if (flush)
        {
            SaveSystem.Flush(saveToCloud);
        }
    }

    static void SerializeSlot(bool save)
    {
        // Save runs this with save true and LoadSettings with save false, so keys are read under
        // the same names they were written with.
        Serialize(Slot("CarType"), ref CarType, save);
        Serialize(Slot("SkinType"), ref SkinType, save);
        Serialize(Slot("Difficulty"), ref Difficulty, save);
        Serialize(Slot("Endless"), ref Endless, save);
        Serialize(Slot("Tutorial"), ref bTutorial, save);
        Serialize(Slot("TutorialState"), ref TutorialState, save);
        SerializeJourney(save);
    }

    /// <summary>
    /// Reads the settings, unlocks and purchases, then the current slot's journey.
    /// </summary>
    public static void LoadSettings()
    {
        // Missing keys keep the current field values, so this reads over whatever the fields held
        // before, not over fresh defaults.
        Serialize("Twitter", ref Twitter, false);
        Serialize("IgnoreCloudSave", ref IgnoreCloudSave, false);
        Serialize("StickMode", ref StickMode, false);
        Serialize("StickMode2", ref StickMode2, false);
        Serialize("MouseOnly", ref MouseOnly, false);
        Serialize("Halloween", ref Halloween, false);
        Serialize("OwnsEndless", ref bOwnsEndlessExpansion, false);
        Serialize("OwnsFinalCut", ref bOwnsFinalCut, false);
        Serialize("SkinUnlocks", skinUnlocks, false);
        Serialize("CarUnlocks", carUnlocks, false);
        // Sized before reading so each epitaph has a flag, and a stored string of another length
        // is cut or padded with false. Epitaphs.Instance must exist by this point.
        Tombstones = new bool[Epitaphs.Instance.Epitaph.Count];
        Serialize("Tombstones", Tombstones, false);
        LoadHighScores();
        // The journey comes last, under CurrentSaveSlot's keys.
        SerializeSlot(false);
    }

    /// <summary>
    /// save: stores the AudioManager's volumes; else sets it to the stored ones.
    /// </summary>
    public static void LoadVolume(bool save)
    {
        AudioManager am = AudioManager.Instance;
        // The manager's current volumes are the fallbacks, so with save false a missing key keeps
        // the volume it already had.
        float music = am.musicVolume, sfx = am.sfx.volume, click = am.click.volume;
        Serialize("MusicVolume", ref music, save);
        Serialize("SfxVolume", ref sfx, save);
        Serialize("ClickVolume", ref click, save);
        // Runs in both directions; on save it reapplies the same volumes.
        am.SetVolume(music, sfx, click);
    }

    public static void SaveVolume(float music, float sfx, float click, bool flush)
    {
        // Stores the given volumes without applying them to the AudioManager.
        Serialize("MusicVolume", ref music, true);
        Serialize("SfxVolume", ref sfx, true);
        Serialize("ClickVolume", ref click, true);
        Flush(flush);
    }

    static void Flush(bool flush)
    {
        // Flushes without the cloud copy.
        if (flush)
        {
            SaveSystem.Flush();
        }
    }

    public static void SaveTwitter(bool flush)
    {
        Serialize("Twitter", ref Twitter, true);
        Flush(flush);
    }

    public static void SaveCloudSaves(bool flush)
    {
        Serialize("IgnoreCloudSave", ref IgnoreCloudSave, true);
        Flush(flush);
    }

    public static void SaveTwinStick()
    {
        Serialize("StickMode", ref StickMode, true);
        Serialize("StickMode2", ref StickMode2, true);
        // Always flushes, unlike the helpers that take a flush argument.
        Flush(true);
    }

    public static void SaveMouseOnly()
    {
        Serialize("MouseOnly", ref MouseOnly, true);
        Flush(true);
    }

    public static void SaveHalloween()
    {
        Serialize("Halloween", ref Halloween, true);
        Flush(true);
    }

    public static void SaveOwnsEndlessExpansion()
    {
        Serialize("OwnsEndless", ref bOwnsEndlessExpansion, true);
        Flush(true);
    }

    public static void SaveOwnsFinalCut()
    {
        Serialize("OwnsFinalCut", ref bOwnsFinalCut, true);
        Flush(true);
    }

    public static void SaveUnlocks(bool flush)
    {
        Serialize("SkinUnlocks", skinUnlocks, true);
        Serialize("CarUnlocks", carUnlocks, true);
        Flush(flush);
    }

    public static void SaveTombstones(bool flush)
    {
        Serialize("Tombstones", Tombstones, true);
        Flush(flush);
    }

    public static void UnlockSkin(eSkin skin)
    {
        // Writes both unlock arrays and flushes them at once.
        skinUnlocks[(int)skin] = true;
        SaveUnlocks(true);
    }

    /// <summary>
    /// Owns the product the store answered paid for, and saves it.
    /// </summary>
    public static void AwardPurchase(IAPManager.EProductNames product)
    {
        // Any other product leaves nothing owned and nothing saved.
        if (product == IAPManager.EProductNames.IAP_Endless)
        {
            bOwnsEndlessExpansion = true;
            SaveOwnsEndlessExpansion();
        }
        else if (product == IAPManager.EProductNames.IAP_FinalCut)
        {
            bOwnsFinalCut = true;
            SaveOwnsFinalCut();
        }
    }

    /// <summary>
    /// The ten-entry local tables: each difficulty's campaign, and endless.
    /// </summary>
    public static void LoadHighScores()
    {
        // Read only; the arrays are filled in place, so references taken earlier see the loaded
        // entries.
        Serialize("EasyNames", EasyNames, false);
        Serialize("EasyScores", EasyScores, false);
        Serialize("NormalNames", NormalNames, false);
        Serialize("NormalScores", NormalScores, false);
        Serialize("HardNames", HardNames, false);
        Serialize("HardScores", HardScores, false);
        Serialize("SuicideNames", SuicideNames, false);
        Serialize("SuicideScores", SuicideScores, false);
        Serialize("EndlessHighNames", EndlessHighNames, false);
        Serialize("EndlessHighScores", EndlessHighScores, false);
    }

    public static void SetDifficultyEasy() { Difficulty = 1; }
    public static void SetDifficultyMedium() { Difficulty = 2; }
    public static void SetDifficultyHard() { Difficulty = 3; }
    public static void SetDifficultyHarder() { Difficulty = 4; }
}
