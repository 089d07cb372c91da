/*
 * Helpers that tests use to drive the host through text commands and read back the printed
 * screens. Boot gives each run its own data folder, Do runs commands and keeps their output, and
 * Board, Shown and Count parse that output. Layout and Call reach private PlayScene methods by
 * reflection to set up dice. Test parallelization is turned off because the game state is static.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class HostDriver
{
    public static string Dir, Log;

    public static PlayScene Play { get { return Defines.GameData.g_curScene as PlayScene; } }

    public static string Boot(string dir = null, params string[] flags)
    {
        Dir = dir ?? Path.Combine(Path.GetTempPath(), "dice-" + Guid.NewGuid().ToString("N"));
        return Host.Boot(flags.Concat(new[] { "--data", Dir }).ToArray());
    }

    // Runs the commands; Log keeps every screen, the last one is returned.
    public static string Do(params string[] cmds)
    {
        Log = string.Join("\n", cmds.Select(Host.Run));
        // The result starts at the last "== scene" header, so it is the final screen; output
        // without a header makes Substring throw.
        return Log.Substring(Log.LastIndexOf("== scene"));
    }

    public static int Count(string text)
    {
        // Count searches all of the last Do's output, not only the final screen, and matches text
        // literally.
        return Regex.Matches(Log, Regex.Escape(text)).Count;
    }

    // A fresh folder whose tutorial was played before: the start deploys 3 random dice.
    public static string Start(params string[] flags)
    {
        Boot(null, flags);
        PlayerPrefs.SetInt("Tutorial", 1);
        return Do("wait 6", "send PlayScene OnStartPlay", "wait 1");
    }

    // A fresh folder, the tutorial brought to stage 3.
    public static string Tutorial(params string[] flags)
    {
        Boot(null, flags);
        return Do("wait 6", "send PlayScene OnStartPlay", "wait 1", "press TutoTitle", "wait 1", "press TutoDesc", "wait 1");
    }

    public static string[] Board(string screen)
    {
        // Keeps rows of exactly five cells such as ".", "3" or "[4:2]", then takes the last 25
        // cells, which is the last 5x5 grid printed.
        return screen.Split('\n').Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            .Where(t => t.Length == 5 && t.All(c => Regex.IsMatch(c, @"^\[?(\.|\d(:\d+)?)\]?$")))
            .SelectMany(t => t).TakeLast(25).ToArray();
    }

    public static string[] Shown(string screen)
    {
        // Strips each word from its first "[" or "(", so "dice(3)" becomes "dice".
        return Regex.Match(screen, "shown: (.*)").Groups[1].Value.Split(' ').Select(w => Regex.Replace(w, @"[\[(].*", "")).ToArray();
    }

    // Clears the board and drops dice as (value, cell) pairs; the first one is selected.
    public static string Layout(params int[] pairs)
    {
        Call("RemoveAllDice");
        for (int i = 0; i < pairs.Length; i += 2) Call("AddDice", pairs[i], pairs[i + 1]);
        // pairs[1] is the first pair's cell, so that die becomes selected; an empty list throws
        // here.
        Call("SelectDice", UnityEngine.Object.FindObjectsOfType<Floor>().First(f => f.idx == pairs[1]).curDice);
        return Do("wait 0.5");
    }

    static void Call(string name, params object[] args)
    {
        // Only private and other non-public instance methods are found; a public or unknown name
        // yields null and throws on Invoke.
        typeof(PlayScene).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Play, args);
    }
}
