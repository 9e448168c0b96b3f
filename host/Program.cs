// The start: loads the game's first scene on the stand-in engine, runs frames and plays a script of user commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        // The data folder comes from GAME_DATA_DIR when it is set, otherwise from a "save" folder
        // beside the program.
        Engine.Reset(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(AppContext.BaseDirectory, "save"));
        Engine.RegisterFrom(typeof(global::Main).Assembly);
        if (!Engine.LoadFirstScene())
            Console.WriteLine("no scene registered");
        // Without a script argument, the program runs three seconds of game time, prints the
        // screen once and exits.
        if (args.Length == 0)
        {
            Engine.RunSeconds(3f);
            Show();
            return 0;
        }
        foreach (var raw in File.ReadAllLines(args[0]))
        {
            var line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            // Repeated spaces are dropped, so parts[0] is always the command word and the rest are
            // its arguments.
            var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (parts[0])
            {
                case "wait":
                    // Invariant culture makes "0.5" parse with a dot on every system locale.
                    Engine.RunSeconds(float.Parse(parts[1], CultureInfo.InvariantCulture));
                    break;
                case "click":
                case "drag":
                    // Both commands share the lookup; drag also reads parts[2] and parts[3] as the
                    // x and y of the drag vector.
                    var target = Find(parts[1]);
                    if (target == null)
                        Console.WriteLine("no active object at " + parts[1]);
                    else if (parts[0] == "click")
                        UIInput.Click(target);
                    else
                        UIInput.Drag(target, new Vector2(float.Parse(parts[2], CultureInfo.InvariantCulture), float.Parse(parts[3], CultureInfo.InvariantCulture)));
                    // One frame runs after every click or drag, also when no object was found.
                    Engine.RunFrames(1);
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("unknown command: " + parts[0]);
                    break;
            }
        }
        return 0;
    }

    // An active object by its path from a root ("Canvas/Menu/Button"), or by its name alone.
    static GameObject Find(string path)
    {
        // An exact path match wins; otherwise the search falls back to matching by name and path
        // ending.
        var found = GameObject.Find(path);
        if (found != null)
            return found;
        // The name is the text after the last '/', or the whole string when there is none, because
        // LastIndexOf gives -1. For example, "Menu/Button" gives "Button", and
        // "Canvas/Menu/Button" then matches because its full path ends with "Menu/Button".
        var name = path.Substring(path.LastIndexOf('/') + 1);
        return Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name && PathOf(g).EndsWith(path));
    }

    static string PathOf(GameObject g)
    {
        var names = new List<string>();
        // Each parent is inserted at the front, so the root name comes first.
        for (var t = g.transform; t != null; t = t.parent)
            names.Insert(0, t.name);
        return string.Join("/", names);
    }

    // The screen as text: the scene, the widget stack, the level, the money and every active UI text.
    static void Show()
    {
        Console.WriteLine("scene: " + Engine.CurrentScene + "  time: " + Time.time.ToString("0.00", CultureInfo.InvariantCulture));
        var manager = UnityEngine.Object.FindObjectOfType<WidgetManager>();
        if (manager != null)
            Console.WriteLine("widgets: " + string.Join(" > ", manager.GetStackWidgets().Where(w => w != null).Select(w => w.name)));
        var main = global::Main.Sington();
        if (main != null)
            Console.WriteLine("level: " + main.nowLevel + "  player: " + main.nowPlayer + "  money: " + main.GetUserData().money + "  gold: " + main.GetUserData().gold);
        var rule = InGameRule.Instance;
        // The player state is printed only when the rule, its level and the level's player all
        // exist.
        if (rule != null && rule.currentLevel != null && rule.currentLevel.player != null)
            Console.WriteLine("player state: " + rule.currentLevel.player.currentState);
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
            if (text.isActiveAndEnabled && !string.IsNullOrEmpty(text.text))
                Console.WriteLine("  [" + PathOf(text.gameObject) + "] " + text.text);
    }
}
