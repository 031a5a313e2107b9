using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the game on the stand-in engine: registers the levels, loads the first and reads
/// commands from standard input, running one frame of 1/30 s after each.
/// </summary>
public static class Program
{
    public static int Main()
    {
        Levels.Register();
        Engine.LoadLevel("GameInitializer");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            if (line == "quit")
            {
                break;
            }
            int frames = 1;
            try
            {
                frames = Run(line.Split(new[] { ' ' }, 3));
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + e.Message);
            }
            for (int i = 0; i < frames; i++)
            {
                Engine.Frame();
            }
        }
        return 0;
    }

    /// <summary>
    /// Carries out one command; returns the frames to run after it.
    /// </summary>
    static int Run(string[] words)
    {
        switch (words[0])
        {
            case "send":
                Send(Find(words[1]), words[2].Split(' ')[0], words[2].Contains(' ') ? words[2].Substring(words[2].IndexOf(' ') + 1) : null);
                return 1;
            case "key":
                Engine.PressKeys(words.Skip(1).SelectMany(w => w.Split(' ')).Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k)).ToArray());
                return 1;
            case "type":
                Find(words[1]).GetComponent<UITextField>().Text = words.Length > 2 ? words[2] : string.Empty;
                return 1;
            case "frames":
                return int.Parse(words[1]);
            case "load":
                Engine.LoadLevel(words[1]);
                return 1;
            case "show":
                Show();
                return 1;
        }
        throw new ArgumentException("unknown command: " + words[0]);
    }

    /// <summary>
    /// A method that buttons call is sent as their press: only while one of them is shown and
    /// enabled.
    /// </summary>
    static void Send(GameObject target, string method, string argument)
    {
        UIButton[] buttons = Engine.SceneObjects().Select(o => o.GetComponent<UIButton>()).Where(b => b != null && b.methodToInvoke == method && b.scriptWithMethodToInvoke != null && b.scriptWithMethodToInvoke.gameObject == target).ToArray();
        if (buttons.Length > 0 && !buttons.Any(b => b.gameObject.activeInHierarchy && b.controlIsEnabled))
        {
            throw new ArgumentException(method + ": its button is hidden or disabled");
        }
        target.SendMessage(method, argument);
    }

    static GameObject Find(string name)
    {
        GameObject found = GameObject.Find(name);
        if (found == null)
        {
            throw new ArgumentException("no active object named " + name);
        }
        return found;
    }

    /// <summary>
    /// The stand-in's screen: every active text and button, with its object's name.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("== " + Application.loadedLevelName + (CoreStuff.Instance != null && CoreStuff.Instance.GameReady ? " (GameReady)" : ""));
        foreach (GameObject go in Engine.SceneObjects().Where(o => o.activeInHierarchy))
        {
            UIButton button = go.GetComponent<UIButton>();
            SpriteText text = go.GetComponent<SpriteText>();
            if (button != null)
            {
                Console.WriteLine("  " + go.name + " [" + button.Text + "]" + (button.controlIsEnabled ? "" : " (disabled)"));
            }
            else if (text != null && text.Text != string.Empty)
            {
                Console.WriteLine("  " + go.name + ": " + text.Text.Replace("\n", " / "));
            }
        }
    }
}
