using System;
using System.Collections;
using System.Reflection;
using GooglePlayGames;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as the host does, on a new save folder, and reads what it logs.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string save = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(log);
        // A new start of the app: the sign-in service's reports from earlier tests are gone.
        ((IDictionary)typeof(PlayGamesPlatform).GetField("progress", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PlayGamesPlatform.Instance)).Clear();
        Host.Start(save);
    }

    /// <summary>Runs host commands, as typed.</summary>
    protected void Do(params string[] commands)
    {
        foreach (string command in commands) Host.Execute(command);
    }

    protected string Log => log.ToString();

    protected static T Active<T>() where T : Object => Object.FindObjectsOfType<T>().LastOrDefault();

    /// <summary>From the splash to the first level of the current mode, unpacking the levels on the way.</summary>
    protected void PlayFromHome() => Do("wait 3", "tap HomeController.OnClick 0", "wait 1");

    public void Dispose()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Directory.Delete(save, true);
    }
}
