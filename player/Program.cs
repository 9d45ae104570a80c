// The console host: loads a scene through the registered builders, runs the frame loop, reads typed commands and prints the screen.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Player;

internal static class Program
{
    /// <summary>
    /// Printed to stderr with exit code 2 for an unknown dash option, and appended to the message
    /// when the scene is not registered.
    /// </summary>
    const string c_Usage = "usage: Player [Scene] [--data DIR] [--steam]";
    /// <summary>
    /// Printed whenever Execute returns false, i.e. the line matches no command form.
    /// </summary>
    const string c_Commands = "commands: a key name (Return, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, Space, P, Tab, LeftShift, ...), hold KEY SECONDS, wait SECONDS, click NAME, type FIELD TEXT, quit";
    /// <summary>
    /// Seconds run after a key press or click so its effect appears before the screen is compared
    /// again.
    /// </summary>
    const float c_AfterCommand = 0.5f;

    static int Main(string[] args)
    {
        string scene = "Title";
        // Arguments are read left to right and the last bare word wins as the scene; "--data" with
        // no value after it fails the first test and hits the dash branch, giving usage and exit
        // 2.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) Engine.PersistentDataPath = args[++i];
            else if (args[i] == "--steam") Engine.SteamEnabled = true;
            else if (args[i].StartsWith("-")) { Console.Error.WriteLine(c_Usage); return 2; }
            else scene = args[i];
        }
        // Builders must be registered before LoadScene looks the name up among them.
        SceneBuilders.RegisterAll();
        if (!Engine.LoadScene(scene)) Console.WriteLine($"No scene named '{scene}'; the loop runs on an empty screen. {c_Usage}");
        Engine.Run(1f);
        // Comparing against null makes the first screen always print.
        string shown = Show(null);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            // Trimming and dropping empty pieces turns "  hold  Space 2 " into hold, Space, 2.
            if (!Execute(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries))) Console.WriteLine(c_Commands);
            shown = Show(shown);
        }
        return 0;
    }

    /// <summary>
    /// Returns false only when the line fits no form; a missing field or button prints its own
    /// message and still returns true.
    /// </summary>
    static bool Execute(string[] words)
    {
        if (words.Length == 0) return true;
        // Command words ignore case; a failed guard such as "wait -1" drops to the key check
        // below, which needs a single word.
        switch (words[0].ToLowerInvariant())
        {
            case "wait" when words.Length == 2 && Seconds(words[1], out var s):
                Engine.Run(s);
                return true;
            case "hold" when words.Length == 3 && Key(words[1], out var key) && Seconds(words[2], out var held):
                Engine.Hold(key, held);
                return true;
            // The text after the field name is rejoined with single spaces; "type Name" alone sets
            // empty text.
            case "type" when words.Length >= 2:
                var field = UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.InputField>().FirstOrDefault(f => f.name == words[1] && f.isActiveAndEnabled);
                if (field == null) Console.WriteLine($"No active input field named '{words[1]}'.");
                else field.text = string.Join(" ", words.Skip(2));
                return true;
            // The button name may contain spaces, and the half second is run even when no button
            // matches.
            case "click" when words.Length >= 2:
                var name = string.Join(" ", words.Skip(1));
                if (!Engine.Click(name)) Console.WriteLine($"No active button named '{name}'.");
                Engine.Run(c_AfterCommand);
                return true;
        }
        if (words.Length != 1 || !Key(words[0], out var pressed)) return false;
        Engine.Press(pressed);
        Engine.Run(c_AfterCommand);
        return true;
    }

    /// <summary>
    /// Compares enum names ignoring case, so "space" finds Space; on no match the key is None and
    /// the result false.
    /// </summary>
    static bool Key(string word, out KeyCode key)
    {
        var name = Enum.GetNames(typeof(KeyCode)).FirstOrDefault(n => string.Equals(n, word, StringComparison.OrdinalIgnoreCase));
        key = name == null ? KeyCode.None : Enum.Parse<KeyCode>(name);
        return name != null;
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse under any locale; NumberStyles.Float also takes "1e1" as
    /// 10, zero is allowed and negatives fail.
    /// </summary>
    static bool Seconds(string word, out float seconds) =>
        float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0;

    /// <summary>
    /// Prints the screen framed by rule lines only if it changed, returning the text to compare
    /// next time; an empty screen prints just the two rules.
    /// </summary>
    static string Show(string shown)
    {
        var screen = Engine.ScreenText();
        if (screen == shown) return shown;
        Console.WriteLine("---- screen ----");
        if (screen.Length > 0) Console.WriteLine(screen);
        Console.WriteLine("----------------");
        return screen;
    }
}
