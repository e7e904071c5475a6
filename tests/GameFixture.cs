using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in and the game's singletons are global state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the start, with its progress file in a folder of its own, as a fresh
/// process would: the game's singletons are cleared first.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string dir = Directory.CreateTempSubdirectory("bathhouse").FullName;

    protected GameTest()
    {
        PlayerPrefs.path = Path.Combine(dir, "PlayerPrefs.txt");
        UnityEngine.Random.InitState(7);
    }

    protected static void Start()
    {
        foreach ((Type type, string field) in new[] { (typeof(DefaultData), "_instance"), (typeof(UIManager), "_instance"),
            (typeof(CustomerManager), "_instance"), (typeof(ObjectPool), "instance"), (typeof(OfflineTimeManager), "Instance") })
            type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, null);
        Game.Start();
    }

    /// <summary>
    /// Quits (saving PlayerPrefs to the file) and starts again from the file.
    /// </summary>
    protected static void Restart()
    {
        PlayerLoop.Quit();
        Start();
    }

    /// <summary>
    /// Saves these values to the progress file before the game starts, as an earlier run would.
    /// </summary>
    protected static void Saved(Action set)
    {
        PlayerPrefs.Load();
        set();
        PlayerPrefs.Save();
    }

    protected static DefaultData Data => DefaultData.Instance;
    protected static long Gold => long.Parse(Data.disGold);
    protected static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    protected static bool Active(string name) => GameObject.Find(name) != null;
    protected static bool OnTop(string panel) => GameObject.Find(panel).GetComponent<CanvasGroup>().blocksRaycasts;
    protected static ParticleSystem Effect(string point, int child) => GameObject.Find(point).transform.GetChild(child).GetComponent<ParticleSystem>();

    /// <summary>
    /// Runs frames until the condition holds, failing after the given seconds of game time.
    /// </summary>
    protected static void RunUntil(Func<bool> condition, float seconds, string what)
    {
        for (float t = 0; t < seconds; t += PlayerLoop.deltaTime)
        {
            PlayerLoop.Frame();
            if (condition())
                return;
        }
        Assert.Fail("not within " + seconds + " s: " + what);
    }

    public void Dispose()
    {
        Assert.Empty(PlayerLoop.exceptions);
        Directory.Delete(dir, true);
    }
}
