// The game's start: lays out the named script's scene and plays the steps typed after it, then prints
// what the game shows. dotnet run --project example -- <Script> [wait:S | press:NAME | head:NAME | body:NAME] ...
using System;
using System.Linq;
using System.Reflection;
using GlobalInfo;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Exits with 1 before any step when no script is named or Scene.Lay rejects the name. It also
    /// exits with 1 at the first step Play rejects, so a partial run prints no report; only a full
    /// run reports and returns 0.
    /// </summary>
    public static int Main(string[] args)
    {
        // Scene.Lay runs as part of this test, so a known script is already laid out and through
        // its first frame when the steps begin.
        if (args.Length == 0 || Scene.Lay(args[0]) is null)
        {
            Console.WriteLine("Usage: dotnet run --project example -- <Script> [wait:S | press:NAME | head:NAME | body:NAME] ...");
            Console.WriteLine("Scripts: " + string.Join(", ", Scene.Managers.Concat(Scene.Splashes)));
            return 1;
        }
        foreach (string step in args.Skip(1))
            if (!Scene.Play(step))
            {
                Console.WriteLine("Unknown step: " + step);
                return 1;
            }
        Report();
        return 0;
    }

    static void Report()
    {
        Console.WriteLine("loaded level: " + Application.loadedLevel);
        Console.WriteLine("time scale: " + Time.timeScale);
        Console.WriteLine($"current level: {MainGameInfo.currentLevel}, max level index: {MainGameInfo.maxLevelIndex}");
        Console.WriteLine("saved MaxLevel: " + PlayerPrefs.GetInt("MaxLevel"));
        Camera view = Camera.main;
        Console.WriteLine(view ? $"main camera: field of view {view.fieldOfView}, UltraRedRayCamera {OnOff(view.GetComponent<UltraRedRayCamera>())}"
            : "main camera: none");
        foreach (FieldInfo f in Scene.Script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object value = f.GetValue(Scene.Script);
            // GUIText is itself a Component, so the text cases must come before the Component
            // case, which would show only on or off; fields of any other type give null and are
            // skipped.
            string shown = value is UILabel label ? Quote(label.text) : value is GUIText text ? Quote(text.text)
                : value is GameObject g ? OnOff(g) : value is GameObject[] all ? string.Join(" ", all.Select(OnOff))
                : value is Component c ? OnOff(c.gameObject) : null;
            if (shown != null) Console.WriteLine($"  {f.Name}: {shown}");
        }
    }

    static string Quote(string text) => "\"" + text.Replace("\n", "\\n") + "\"";
    /// <summary>
    /// Destroyed objects test false and show as gone; activeSelf ignores parents, so a child under
    /// an inactive parent can still read on.
    /// </summary>
    static string OnOff(GameObject g) => !g ? "gone" : g.activeSelf ? "on" : "off";
    static string OnOff(Behaviour b) => !b ? "none" : b.enabled ? "on" : "off";
}
