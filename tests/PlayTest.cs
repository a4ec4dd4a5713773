using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts play/ afresh, with the given saved values, and drives it by its typed commands.</summary>
public abstract class PlayTest
{
    protected Host host;
    readonly StringWriter output = new StringWriter();

    protected void Start(params (string key, int value)[] saved)
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in saved)
        {
            PlayerPrefs.SetInt(key, value);
        }
        host = new Host();
    }

    /// <summary>Starts and loads the game scene at that level.</summary>
    protected void StartLevel(int level, params (string, int)[] saved)
    {
        Start(saved.Append(("Level", level)).ToArray());
        Run("press MenuUI.StartGame 1", "wait 0.05");
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            host.Run(command);
        }
    }

    protected string Output => output.ToString();

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static GameObject Car => GameObject.FindGameObjectWithTag("Player");
    protected static CarMove Move => Car.GetComponent<CarMove>();
    protected static Camera Cam => Camera.main;

    /// <summary>Runs frames until the condition holds; fails after the time given.</summary>
    protected void WaitUntil(Func<bool> condition, float seconds = 20)
    {
        for (int i = 0; !condition(); i++)
        {
            Assert.True(i < seconds * 60, "timed out");
            host.Wait(1 / 60f);
        }
    }

    /// <summary>Holds for a drift when the car is within ahead of the trap's height, then lets go.</summary>
    protected void DriftAt(int trap, float ahead = 0, float hold = 0.4f)
    {
        var traps = Cam.GetComponent<spawnTraps>().Traps;
        WaitUntil(() => Car.transform.position.y >= traps[trap].transform.position.y - ahead);
        Run("hold", $"wait {hold}", "release");
    }
}
