using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's stand-in is one static world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the player's scenes, as the player does from its input.</summary>
static class World
{
    // Screen pixels of what the tests click (README's table).
    public const float FrameLeft = 160, FrameRight = 400, FrameBottom = 132, FrameTop = 468;
    public const float Tools = 670, Finish = 540, BrushUp = 480, BrushDown = 420, Undo = 360, Clear = 300, Eraser = 240, Save = 180;

    public static void Load(int scene)
    {
        Player.Register();
        UnityEngine.Random.InitState(1);
        Frames.Load(scene);
    }

    public static void Run(int frames, float x = 0, float y = 0, bool held = false)
    {
        for (int i = 0; i < frames; i++) Frames.Run(new Vector3(x, y), held);
    }

    public static void Click(float x, float y)
    {
        Run(1, x, y, true);
        Run(1, x, y);
    }

    /// <summary>A press at the first point, dragged through the others, released at the last.</summary>
    public static void Stroke(params float[] xy)
    {
        for (int i = 0; i < xy.Length; i += 2) Run(1, xy[i], xy[i + 1], true);
        Run(1, xy[xy.Length - 2], xy[xy.Length - 1]);
    }

    public static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try { action(); }
        finally { Console.SetOut(console); }
        return printed.ToString();
    }

    public static ControlProgressManager.Progress Phase { get { return ControlProgressManager.Instance.mCurrentPhase; } }

    /// <summary>Scene 1, through the look and the pause, into the draw phase.</summary>
    public static Painter ToDrawing()
    {
        Load(1);
        Run(430);
        Assert.Equal(ControlProgressManager.Progress.DrawPhase, Phase);
        return Painter.Instance;
    }

    public static Texture2D Canvas(Painter painter) { return (Texture2D)painter.frameRenderer.material.mainTexture; }

    /// <summary>The canvas pixel under a screen point in the frame: x mirrored, y scaled by 1.4.</summary>
    public static Color At(Texture2D canvas, float x, float y)
    {
        float u = (x - FrameLeft) / (FrameRight - FrameLeft), v = (y - FrameBottom) / (FrameTop - FrameBottom);
        return canvas.GetPixel(100 - (int)(u * 100), (int)(v * 1.4f * 100));
    }
}
