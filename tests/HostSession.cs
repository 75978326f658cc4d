using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Starts the host in-process on a fresh data folder (saved values given first through
// ZombieSaveManager), drives it with the host's commands and captures what it prints.
public sealed class HostSession : IDisposable
{
    public readonly string DataDir;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    public HostSession(string scene = GameScenes.MainMenu, Action<ZombieSaveManager> save = null, string dataDir = null)
    {
        Console.SetOut(output);
        Engine.Reset();
        DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "host-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDir);
        Application.persistentDataPath = DataDir;
        if (save != null)
        {
            save(ZombieSaveManager.Instance);
            ZombieSaveManager.Instance.CommitSave();
        }
        // Statics a new process would start with.
        typeof(UtilityFunctions).GetField("loadOccurring", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Gameplay.GAME_MODE = Gameplay.eGameMode.BUNKER_DEFENSE;
        Gameplay.START_WAVE = 0;
        Seed();
        GameHost.Start(new GameHost.Options { Scene = scene, Fast = true, Seed = 1, DataDir = DataDir });
    }

    // SpawnController shuffles its zones with its own generator: seeded like Unity's (again before a scene load).
    public static void Seed()
    {
        typeof(SpawnController).GetField("random", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new System.Random(1));
    }

    // How many calls by that name Invoke has queued and not yet made.
    public static int Pending(string method)
    {
        var invokes = (System.Collections.IEnumerable)typeof(Engine).GetField("invokes", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        return invokes.Cast<object>().Count(i => (string)i.GetType().GetField("name").GetValue(i) == method);
    }

    public static T[] Alive<T>() where T : CharacterNavAgent
    {
        return UnityEngine.Object.FindObjectsOfType<T>().Where(a => a.IsAlive).ToArray();
    }

    public string Output { get { return output.ToString(); } }

    // How many printed lines read exactly so.
    public int Count(string line)
    {
        return Output.Split('\n').Count(l => l.TrimEnd() == line);
    }

    // Waits a second at a time, at most that many, until done.
    public void WaitFor(Func<bool> done, int seconds)
    {
        for (int i = 0; i < seconds && !done(); i++)
            Do("wait 1");
        Assert.True(done());
    }

    // Runs commands in turn; returns the last one's answer.
    public string Do(params string[] commands)
    {
        string answer = string.Empty;
        foreach (string command in commands)
            answer = GameHost.Execute(command);
        return answer;
    }

    public GameObject Find(string path) { return GameHost.FindActive(path); }

    public string Text(string path) { return Find(path).GetComponent<Text>().text; }

    // A second save manager reading the save file as it is now (the game's own load).
    public ZombieSaveManager Saved()
    {
        return new GameObject("SaveReader").AddComponent<ZombieSaveManager>();
    }

    public void Dispose()
    {
        Engine.Reset();
        Console.SetOut(console);
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}
