using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start does, afresh each time as a new process would: the statics of the
/// game, the engine and the stand-ins go back to their first values.
/// </summary>
public static class TestGame
{
    static List<Tuple<FieldInfo, object>> firstValues;

    /// <summary>
    /// The first call keeps every static's first value; later calls put copies of them back.
    /// </summary>
    static void ResetStatics()
    {
        if (firstValues == null)
        {
            firstValues = new[] { typeof(GameManager).Assembly, typeof(Engine).Assembly }
                .SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly)
                .Select(f => Tuple.Create(f, Copy(f.GetValue(null)))).ToList();
            return;
        }
        foreach (Tuple<FieldInfo, object> first in firstValues)
        {
            first.Item1.SetValue(null, Copy(first.Item2));
        }
    }

    static object Copy(object value)
    {
        if (value is Array array)
        {
            Array copy = (Array)array.Clone();
            for (int i = 0; i < copy.Length; i++)
            {
                copy.SetValue(Copy(array.GetValue(i)), i);
            }
            return copy;
        }
        if (value is IList || value is IDictionary || (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(HashSet<>)))
        {
            return Activator.CreateInstance(value.GetType(), value);
        }
        return value;
    }

    public static string NewSaveFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>
    /// Starts on the save folder (a fresh one by default) and runs until the title level shows.
    /// </summary>
    public static string Start(string saveFolder = null)
    {
        saveFolder = Boot(saveFolder);
        Frames(60);
        Assert.Equal("Title", Application.loadedLevelName);
        return saveFolder;
    }

    /// <summary>
    /// Loads the first level on the save folder, as the start does, and runs no frame.
    /// </summary>
    public static string Boot(string saveFolder = null)
    {
        ResetStatics();
        saveFolder = saveFolder ?? NewSaveFolder();
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveFolder);
        UnityEngine.Random.InitState(1);
        Levels.Register();
        Engine.LoadLevel("GameInitializer");
        return saveFolder;
    }

    [DllImport("libc.so.6")]
    static extern int dup(int fd);

    [DllImport("libc.so.6")]
    static extern int dup2(int fd, int toFd);

    /// <summary>
    /// What native code (the Google Play library) prints while the action runs.
    /// </summary>
    public static string NativeOutput(Action action)
    {
        string file = Path.GetTempFileName();
        int stdout = dup(1);
        using (FileStream capture = File.OpenWrite(file))
        {
            dup2((int)capture.SafeFileHandle.DangerousGetHandle(), 1);
        }
        try
        {
            action();
        }
        finally
        {
            dup2(stdout, 1);
        }
        return File.ReadAllText(file);
    }

    /// <summary>
    /// What the game and the start print while the action runs.
    /// </summary>
    public static string Printed(Action action)
    {
        TextWriter before = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        action();
        Console.SetOut(before);
        return printed.ToString();
    }

    /// <summary>
    /// The store stand-in answers paid for the product, as only a test may make it.
    /// </summary>
    public static void Buy(IAPManager.EProductNames product)
    {
        AppStore.AnswerPaid(true);
        IAPManager.BuyProduct(product);
        AppStore.AnswerPaid(false);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    public static void Load(string level)
    {
        Engine.LoadLevel(level);
        Frames(1);
    }

    public static T Find<T>(string name = null) where T : Component
    {
        return GameObject.Find(name ?? typeof(T).Name).GetComponent<T>();
    }
}
