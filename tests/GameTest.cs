using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Launches the game as the example does, on fresh PlayerPrefs, and runs the example's commands.
/// The engine's statics are global, so tests run one at a time.
/// </summary>
public abstract class GameTest
{
    protected readonly Host host = new Host();

    static readonly FieldInfo[] sharedFields = typeof(StaticVariables).GetFields(BindingFlags.Static | BindingFlags.Public);
    static readonly object[] launchValues = sharedFields.Select(f => f.GetValue(null)).ToArray();

    protected GameTest()
    {
        PlayerPrefs.FilePath = null;
        PlayerPrefs.DeleteAll();
        Relaunch();
    }

    /// <summary>A new launch: statics as a fresh process has them, the PlayerPrefs kept.</summary>
    protected void Relaunch()
    {
        Engine.ThrowExceptions = true;
        UnityEngine.Random.InitState(7);
        for (int i = 0; i < sharedFields.Length; i++) sharedFields[i].SetValue(null, launchValues[i]);
        UIHandler.PrevPage_Id = UIHandler.CurrPage_Id = 0;
        host.Launch();
    }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines) host.Execute(line);
    }

    /// <summary>What the commands print.</summary>
    protected string Output(params string[] lines)
    {
        var log = new System.IO.StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try { Run(lines); }
        finally { Console.SetOut(console); }
        return log.ToString().Replace("\r", "");
    }

    /// <summary>Launch, through Loading, until the title intro has ended.</summary>
    protected void ToMenu() => Run("wait 6");

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static GameObject Page(int index) => UIHandler.Instance.UI_Pages[index];

    protected static int[] ActivePages()
        => UIHandler.Instance.UI_Pages.Select((p, i) => (p, i)).Where(x => x.p.activeSelf).Select(x => x.i).ToArray();
}
