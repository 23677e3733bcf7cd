using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from known saved values on a new scene, built and run as the example does.
/// The game's statics are shared, so the tests run one at a time.
/// </summary>
public abstract class SceneTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter Log = new StringWriter();
    protected GameScene Scene;

    protected SceneTest()
    {
        Engine.Unload();
        PlayerPrefs.DeleteAll();
        Console.SetOut(Log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Engine.Unload();
    }

    protected void Start(int savedLevel = 1)
    {
        PlayerPrefs.SetInt("CompletePoints", savedLevel);
        Scene = new GameScene();
    }

    protected void Play(int level)
    {
        Assert.True(Scene.Click("Begin"));
        Assert.True(Scene.Click("Level " + level));
    }

    /// <summary>Level 1's board: pieces of one step at (0,1) and (2,1), targets at (0,0) and (1,1).</summary>
    protected void WinLevel1()
    {
        Play(1);
        Assert.True(Scene.Swipe(0, 1, CellMoveDir.Left));
        Assert.True(Scene.Swipe(2, 1, CellMoveDir.Top));
    }

    /// <summary>Each piece as row,col:steps, in board order.</summary>
    protected string Pieces() => string.Join(" ", GameScene.Cells<MoveCell>(Scene.BgGrid.transform)
        .OrderBy(p => p.Row).ThenBy(p => p.Col).Select(p => $"{p.Row},{p.Col}:{p.Step}"));

    protected List<BgGridCell> BoardCells() => Scene.BoardCells();

    protected string[] Shown() => Scene.Panels.Where(p => p.gameObject.activeSelf).Select(p => p.gameObject.name).ToArray();

    /// <summary>Opens the result screen of a level as BgGrid does on a win.</summary>
    protected static void WinAt(int level)
    {
        Game.Instance.PlayPass(level);
        Game.Instance.WinEvent();
    }

    protected int Logged(string text) => Log.ToString().Split('\n').Count(line => line.Contains(text));

    protected static void Frames(float seconds)
    {
        for (float t = 0; t < seconds - 0.001f; t += GameScene.FrameTime)
        {
            Engine.Frame(GameScene.FrameTime);
        }
    }
}
