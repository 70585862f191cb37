using System;
using UnityEngine;

/// <summary>
/// Starts the game: loads the saved PlayerPrefs, opens scene 0 (Loading) and reads one command a
/// line until quit or the end of input, then saves the PlayerPrefs again.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        int at = Array.IndexOf(args, "--prefs");
        PlayerPrefs.Load(at >= 0 && at + 1 < args.Length ? args[at + 1] : "game.prefs");
        var host = new Host();
        host.Launch();
        string line;
        while ((line = Console.ReadLine()) != null && host.Execute(line)) { }
        PlayerPrefs.Save();
        return 0;
    }
}
