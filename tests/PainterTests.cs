/*
 * Checks Painter through screen input in the draw phase. Strokes inside the frame paint the
 * mirrored canvas pixel, and strokes that leave the frame break the line. The tests also cover the
 * tool buttons, the bounds on brush size, and the save and import round trip. Each test starts
 * from World.ToDrawing, and World.At turns screen points into canvas pixels.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class PainterTests
{
    static readonly Color White = Color.white;

    [Fact]
    public void AStrokeInTheFramePaintsTheBrushColourAtTheMirroredXWithThePencilSound()
    {
        Painter painter = World.ToDrawing();
        // One held frame at 220,300; the coordinates text shows the point within the frame, 0.25
        // across and 0.50 up.
        string printed = World.Printed(() => World.Run(1, 220, 300, true));
        Assert.Contains("Sound sfx-pencil", printed);
        Assert.Equal("(0.25, 0.50, 0.00)", painter.coords.text);
        Texture2D canvas = World.Canvas(painter);
        // u = (220-160)/240 = 0.25 gives x = 100 - 25 = 75, and v = (300-132)/336 = 0.5 gives y =
        // 0.5 * 1.4 * 100 = 70; the unmirrored x of 25 stays white.
        Assert.Equal(Color.black, canvas.GetPixel(75, 70));
        Assert.Equal(White, canvas.GetPixel(25, 70));
        World.Run(1, 220, 300);
    }

    [Fact]
    public void APressOutsideTheFramePaintsNothingAndLeavingItBreaksTheLine()
    {
        Painter painter = World.ToDrawing();
        Texture2D canvas = World.Canvas(painter);
        // Both points lie left of the frame's left edge at 160, so the whole canvas stays white.
        World.Stroke(100, 300, 120, 200);
        for (int x = 0; x < canvas.width; x++)
            for (int y = 0; y < canvas.height; y++)
                Assert.Equal(White, canvas.GetPixel(x, y));
        // The stroke goes inside, out, and back in: both ends are painted but the midpoint at 290
        // is not, so no line joins across the exit.
        World.Stroke(200, 300, 100, 300, 380, 300);
        Assert.Equal(Color.black, World.At(canvas, 200, 300));
        Assert.Equal(Color.black, World.At(canvas, 380, 300));
        Assert.Equal(White, World.At(canvas, 290, 300));
        // A stroke that stays inside fills its midpoint.
        World.Stroke(200, 200, 380, 200);
        Assert.Equal(Color.black, World.At(canvas, 290, 200));
    }

    [Fact]
    public void TheToolButtonsSetBrushColourEraserClearAndUndo()
    {
        Painter painter = World.ToDrawing();
        Texture2D canvas = World.Canvas(painter);
        World.Click(World.Tools, World.BrushUp);
        Assert.Equal(7, painter.BrushSize);
        World.Click(World.Tools, World.BrushDown);
        Assert.Equal(5, painter.BrushSize);
        // The click at 160,60 lies below the frame and is expected to pick red, as the next stroke
        // shows.
        World.Click(160, 60);
        World.Stroke(200, 200, 210, 200);
        Assert.Equal(Color.red, World.At(canvas, 200, 200));
        World.Click(World.Tools, World.Eraser);
        Assert.Equal("Eraser ON", painter.EraserText.text);
        // A single point makes a press and release at one spot.
        World.Stroke(200, 200);
        Assert.Equal(painter.EraserColor, World.At(canvas, 200, 200));
        World.Click(World.Tools, World.Eraser);
        Assert.Equal("Eraser OFF", painter.EraserText.text);
        World.Stroke(300, 300);
        Assert.Equal(Color.red, World.At(canvas, 300, 300));
        // Undo goes back to the snapshot taken by the click that began the last stroke.
        World.Stroke(250, 400, 260, 400);
        World.Click(World.Tools, World.Undo);
        Assert.Equal(White, World.At(canvas, 250, 400));
        // The earlier red stroke survives the undo.
        Assert.Equal(Color.red, World.At(canvas, 300, 300));
        World.Click(World.Tools, World.Clear);
        Assert.Equal(White, World.At(canvas, 300, 300));
    }

    [Fact]
    public void TheBrushStaysWithinOneToTen()
    {
        Painter painter = World.ToDrawing();
        // Extra presses stop at the bounds: the size is 10 after four increases and 1 after six
        // decreases.
        for (int i = 0; i < 4; i++) painter.IncreaseBrush();
        Assert.Equal(10, painter.BrushSize);
        for (int i = 0; i < 6; i++) painter.DecreaseBrush();
        Assert.Equal(1, painter.BrushSize);
    }

    [Fact]
    public void SaveSpinsWritesTheDrawingGoesToTheMenuAndImportReadsItBack()
    {
        // A fresh temp folder as the persistent path keeps the file checks apart from earlier
        // runs.
        string folder = Directory.CreateTempSubdirectory().FullName;
        Application.persistentDataPath = folder;
        Painter painter = World.ToDrawing();
        World.Stroke(220, 300, 230, 300);
        World.Click(World.Tools, World.Save);
        World.Run(20);
        // Twenty frames after Save the frame is spinning and nothing is written yet; twenty more
        // frames write the file and load the menu.
        Assert.NotEqual(Quaternion.identity, painter.frameRenderer.transform.rotation);
        Assert.False(File.Exists(Path.Combine(folder, "drawing.jpg")));
        Assert.Contains("Scene 0 loaded", World.Printed(() => World.Run(20)));
        Assert.True(File.Exists(Path.Combine(folder, "drawing.jpg")));

        // A new draw phase starts blank until ImportTexture reads the file back.
        painter = World.ToDrawing();
        Assert.Equal(White, World.At(World.Canvas(painter), 220, 300));
        painter.ImportTexture();
        // JPEG is lossy, so the pixels are checked against thresholds rather than exact colours.
        Assert.True(World.At(World.Canvas(painter), 220, 300).r < 0.3f);
        Assert.True(World.At(painter.savedTex, 220, 300).r < 0.3f);
        Assert.True(World.At(World.Canvas(painter), 380, 450).r > 0.7f);
    }
}
