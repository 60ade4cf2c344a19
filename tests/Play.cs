/*
 * What the tests share: loading a scene of example/ through the stand-in with a fixed seed, running
 * frames until something happens, finding objects, and reading what the stand-in printed. The
 * stand-in's state is static, so the tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();

    protected Play()
    {
        Console.SetOut(output);
        Scenes.Register();
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    /// <summary>Everything printed since the last call.</summary>
    protected string Printed()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    protected static void Load(int buildIndex, int seed = 1)
    {
        UnityEngine.Random.InitState(seed);
        Engine.Begin(buildIndex);
    }

    protected static T Active<T>() where T : Object
    {
        return (T)Object.FindObjectsOfType(typeof(T)).FirstOrDefault();
    }

    /// <summary>A button's click: one frame, in whose Update the button calls its method.</summary>
    protected static void Click(Action click)
    {
        Engine.Click(click);
        Engine.Frame();
    }

    protected static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static void RunUntil(Func<bool> condition, int maxFrames)
    {
        for (int i = 0; i < maxFrames && !condition(); i++)
        {
            Engine.Frame();
        }
        Assert.True(condition(), $"not reached in {maxFrames} frames");
    }

    /// <summary>The clones Generator laid: the five tiles of the cross, then the null tiles.</summary>
    protected static BoxCollider[] Tiles(bool nullTiles = false)
    {
        return Object.FindObjectsOfType(typeof(BoxCollider)).Cast<BoxCollider>()
            .Where(b => b.name.EndsWith("(Clone)") && b.CompareTag("GravityBorder") == nullTiles).ToArray();
    }
}
