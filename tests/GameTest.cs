/*
 * Serves as the base for every test class: the constructor points Application.persistentDataPath
 * at a fresh temporary folder before launching, and Dispose deletes that folder. Helpers drive the
 * host one 1/60 s frame at a time, pass touches and input through Engine, and look objects up by
 * name or stair number. Output swaps Console.Out so device lines can be asserted. Parallel runs
 * are turned off because the engine, the save path and the console are all static.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test launches the example's scene on its own temporary save folder and plays it as the host does.</summary>
public abstract class GameTest : IDisposable
{
    protected const float Frame = 1 / 60f;
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own empty folder and no
    /// saves carry over between tests.
    /// </summary>
    readonly string saves = Directory.CreateTempSubdirectory().FullName;

    protected GameTest()
    {
        // This is set before Launch so the launch already reads and writes saves in the fresh
        // folder.
        Application.persistentDataPath = saves;
        Launch();
    }

    public void Dispose() => Directory.Delete(saves, true);

    protected static GameManager gm => GameManager.instance;
    protected static GameObject Player => gm.player;

    /// <summary>
    /// Tests also call this mid-test to relaunch. The saves folder is kept, so what was saved
    /// survives the relaunch.
    /// </summary>
    protected static void Launch()
    {
        Engine.Clear();
        Scene.Build();
        Engine.Frame(Frame);
    }

    protected static void Wait(float seconds)
    {
        // Whole frames run until the summed time reaches seconds, so at least the span asked for
        // passes: Wait(0.3f) runs about 18 frames.
        for (float t = 0; t < seconds; t += Frame)
        {
            Engine.Frame(Frame);
        }
    }

    protected static void Touch(GameObject other)
    {
        Engine.Touch(Player, other);
        Engine.Frame(Frame);
    }

    protected static void Input(KeyCode? key, float? drag)
    {
        Engine.SetInput(key, drag);
        Engine.Frame(Frame);
    }

    protected static GameObject Stair(int n) => gm.GetStair(n);

    /// <summary>
    /// own chooses between a ball matching the player's material colour and one that doesn't. First
    /// throws if that stair has no such ball.
    /// </summary>
    protected static GameObject Ball(int stair, bool own) => UnityEngine.Object.FindObjectsOfType<ColoredBall>()
        .First(b => b.transform.parent == Stair(stair).transform
            && (b.mr.sharedMaterial.color == Player.GetComponent<MeshRenderer>().sharedMaterial.color) == own).gameObject;

    /// <summary>
    /// Returns null when no object has that name, which tests use to check that an object is
    /// absent.
    /// </summary>
    protected static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.name == name);

    protected static string Text(string name) => Find(name).GetComponent<TMP_Text>().text;

    protected static int Count(string name) => Engine.Objects.Count(g => g.name == name);

    /// <summary>What the stand-in devices printed while the action ran.</summary>
    protected static string Output(Action action)
    {
        // The old writer is restored in finally, so a failing action doesn't leave the console
        // captured for later tests.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
