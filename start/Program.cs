using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the game on the stand-in engine: registers the levels, loads the first and reads
/// commands from standard input, running one frame of 1/30 s after each.
/// </summary>
public static class Program
{
    // The store's answers reach GameManager only from the store stand-in (stubs/Store/AppStore.cs).
    static readonly string[] StoreAnswers = { "ProductPurchased", "ProductFailedPurchase", "IAPIsSupported" };

    public static int Main()
    {
        Levels.Register();
        Engine.LoadLevel("GameInitializer");
        string line;
        while ((line = Console.ReadLine()) != null && Command(line.Trim()))
        {
        }
        return 0;
    }

    /// <summary>
    /// Carries out a line of input and runs the frames after it; false when it ends the start.
    /// </summary>
    public static bool Command(string line)
    {
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return true;
        }
        Console.WriteLine("> " + line);
        if (line == "quit")
        {
            return false;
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
        return true;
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
                Type(Find(words[1]), words.Length > 2 ? words[2] : string.Empty);
                return 1;
            case "axis":
                string[] axis = words[2].Split(' ');
                GamepadUtil.Input((GamepadUtil.GamepadAxis)Enum.Parse(typeof(GamepadUtil.GamepadAxis), words[1]), float.Parse(axis[0], CultureInfo.InvariantCulture), "gamepad", int.Parse(axis[1]));
                return 1;
            case "frames":
                return int.Parse(words[1]);
            case "load":
                Load(words[1]);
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
        if (StoreAnswers.Contains(method))
        {
            throw new ArgumentException(method + ": only the store sends its answers");
        }
        UIButton[] buttons = Engine.SceneObjects().Select(o => o.GetComponent<UIButton>()).Where(b => b != null && b.methodToInvoke == method && b.scriptWithMethodToInvoke != null && b.scriptWithMethodToInvoke.gameObject == target).ToArray();
        if (buttons.Length > 0 && !buttons.Any(b => b.gameObject.activeInHierarchy && b.controlIsEnabled))
        {
            throw new ArgumentException(method + ": its button is hidden or disabled");
        }
        target.SendMessage(method, argument);
    }

    /// <summary>
    /// Sets a slider's value, else a text field's text.
    /// </summary>
    static void Type(GameObject target, string value)
    {
        UISlider slider = target.GetComponent<UISlider>();
        if (slider != null)
        {
            slider.Value = float.Parse(value, CultureInfo.InvariantCulture);
        }
        else
        {
            target.GetComponent<UITextField>().Text = value;
        }
    }

    /// <summary>
    /// Opens a level as the game does, through GameManager.Transition (at once), but not the quest
    /// while the Endless expansion (Extras) is not owned, nor the restart outside a debug build
    /// (OTDebug).
    /// </summary>
    static void Load(string level)
    {
        if ((level == "Fuck" && !Stats.bOwnsEndlessExpansion) || (level == "Restart" && !Debug.isDebugBuild))
        {
            throw new ArgumentException(level + ": the game opens it only behind a purchase or the debug build");
        }
        GameManager.Transition(level, true);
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
    /// The stand-in's screen: every active text, button, slider and scroll list, with its object's
    /// name.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("== " + Application.loadedLevelName + (CoreStuff.Instance != null && CoreStuff.Instance.GameReady ? " (GameReady)" : ""));
        foreach (GameObject go in Engine.SceneObjects().Where(o => o.activeInHierarchy))
        {
            UIButton button = go.GetComponent<UIButton>();
            SpriteText text = go.GetComponent<SpriteText>();
            UISlider slider = go.GetComponent<UISlider>();
            UIScrollList list = go.GetComponent<UIScrollList>();
            if (button != null)
            {
                Console.WriteLine("  " + go.name + " [" + button.Text + "]" + (button.controlIsEnabled ? "" : " (disabled)"));
            }
            else if (slider != null)
            {
                Console.WriteLine("  " + go.name + " (slider) " + slider.Value.ToString(CultureInfo.InvariantCulture));
            }
            else if (list != null)
            {
                Console.WriteLine("  " + go.name + " (scrolled) " + list.ScrollPosition.ToString(CultureInfo.InvariantCulture));
            }
            else if (text != null && text.Text != string.Empty)
            {
                Console.WriteLine("  " + go.name + ": " + text.Text.Replace("\n", " / "));
            }
        }
    }
}
