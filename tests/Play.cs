using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game as the example does: its scenes, its typed commands, a PlayerPrefs file of
/// each test's own, and the promo server stand-in on this machine.</summary>
public static class Play
{
    private static readonly StringWriter Output = new StringWriter();

    static Play()
    {
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        var port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        new Thread(() => PromoServer.Main(new[] { port.ToString() })) { IsBackground = true }.Start();
        while (!Connects(port)) Thread.Sleep(10);
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
    }

    private static bool Connects(int port)
    {
        try { using var client = new TcpClient("127.0.0.1", port); return true; }
        catch (SocketException) { return false; }
    }

    /// <summary>Starts the game on a new PlayerPrefs file holding the given "key=value" lines.</summary>
    public static string Start(params string[] prefs)
    {
        var file = Path.GetTempFileName();
        File.WriteAllLines(file, prefs);
        Environment.SetEnvironmentVariable("PLAYERPREFS", file);
        Console.SetOut(Output);
        UnityEngine.Random.InitState(7);
        int from = Output.GetStringBuilder().Length;
        Game.Start();
        return Output.ToString().Substring(from);
    }

    /// <summary>Opens level n from the menu (levels past 1 unlocked first) and runs its first frames.</summary>
    public static string Level(int n, params string[] prefs)
    {
        Start(n > 1 ? prefs.Concat(new[] { "AvailableLevel=20", "NumberOfLayer=10" }).ToArray() : prefs);
        return Run("click Play", n > 10 ? "click World2" : "click World1", "click Level" + n, "wait 0.1");
    }

    /// <summary>Runs typed commands; returns what they printed.</summary>
    public static string Run(params string[] commands)
    {
        int from = Output.GetStringBuilder().Length;
        foreach (var command in commands) Game.Do(command);
        return Output.ToString().Substring(from);
    }

    public static GameObject Find(string name) => GameObject.Find(name);
    public static string Text(string name) => Find(name).GetComponent<Text>().text;
    public static float Bar(string name) => Find(name).GetComponent<Scrollbar>().size;
    public static bool Locked(string name) => !Find(name).GetComponent<Button>().interactable;
    public static Vector3 Pos(string name) => Find(name).transform.position;
    /// <summary>A PlayerPrefs value as saved in the file, or -1.</summary>
    public static int Pref(string key) => File.ReadAllLines(Environment.GetEnvironmentVariable("PLAYERPREFS"))
        .Where(l => l.StartsWith(key + "=")).Select(l => int.Parse(l.Split('=')[1])).DefaultIfEmpty(-1).First();

    /// <summary>Puts a copy of one of the level's enemy prefabs (as the spawner holds them) at x, y.</summary>
    public static GameObject Place(string prefab, float x, float y)
    {
        var spawner = SpawnEnemy.Instance;
        var copy = UnityEngine.Object.Instantiate(spawner.enemyArray.Concat(spawner.enemyArrayLeft)
            .Concat(spawner.enemyArray[0].GetComponent<Enemy>().dropItems).First(p => p.name == prefab));
        copy.transform.position = new Vector3(x, y, 0);
        return copy;
    }

    /// <summary>Puts as many slugs as the level has left to kill in the sword's reach and swings.</summary>
    public static string ClearLevel()
    {
        for (int i = ScoreManager.Instance.killCounter; i < ScoreManager.Instance.amountInLevel; i++) Place("Slug", 1.3f, 0.5f);
        return Run("click Melee", "wait 0.1");
    }

    /// <summary>Empties the hero's health with the F key and lets a slug touch him.</summary>
    public static string Die()
    {
        var said = Run("key F");
        Place("Slug", 0.8f, 0.5f);
        return said + Run("wait 0.1");
    }
}
