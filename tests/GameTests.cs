/*
 * Drives whole scenes frame by frame through World: the menu, the start button, the full phase
 * sequence, the drawing view, the line-up with its result text, and the timer. Times are counted
 * in frames at 60 per second, so the draw phase's 90 s is 5400 frames. Each phase check uses a
 * pair of runs that land just before and just after the expected switch, which bounds when the
 * switch happens.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Progress = ControlProgressManager.Progress;

public class GameTests
{
    [Fact]
    public void TheMenuSceneIsBuiltAndRuns()
    {
        World.Load(0);
        World.Run(1);
        Assert.NotNull(Object.FindObjectOfType(typeof(MainMenu)));
        Assert.True(Camera.main.orthographic);
        Assert.True(ClickManager.Instance);
    }

    [Fact]
    public void TheStartButtonPlaysItsSoundAndLoadsTheGame()
    {
        World.Load(0);
        // The click at 400,300 hits the start button; Printed collects the console lines the
        // player writes for sounds and scene loads.
        string printed = World.Printed(() => World.Click(400, 300));
        Assert.Contains("Sound sfx-button", printed);
        Assert.Contains("Scene 1 loaded", printed);
        Assert.NotNull(ControlProgressManager.Instance);
        Assert.Null(Object.FindObjectOfType(typeof(MainMenu)));
    }

    [Fact]
    public void AWholeGameRunsThePhasesInOrderBackToTheMenu()
    {
        World.Load(1);
        World.Run(1);
        // Phase reads mCurrentPhase from the live ControlProgressManager.
        Assert.Equal(Progress.LookPhase, World.Phase);
        Face assassin = ControlProgressManager.Instance.TheTrueAssassin;
        Assert.True(assassin.gameObject.activeInHierarchy);
        // After 1 + 295 = 296 frames the look phase still runs, and by 306 it has ended, so the
        // switch falls in that window.
        World.Run(295);
        Assert.Equal(Progress.LookPhase, World.Phase);
        World.Run(10);
        Assert.Equal(Progress.PosLookPhase, World.Phase);
        // Leaving the look phase deactivates the assassin's own object.
        Assert.False(assassin.gameObject.activeSelf);
        World.Run(120);
        Assert.Equal(Progress.DrawPhase, World.Phase);
        // The draw phase ends by its 90 s.
        World.Run(90 * 60 - 10);
        Assert.Equal(Progress.DrawPhase, World.Phase);
        // 10 frames short of 90 s the phase is still drawing, and 20 frames later it has moved on.
        World.Run(20);
        Assert.Equal(Progress.PosDrawPhase, World.Phase);
        World.Run(125);
        Assert.Equal(Progress.IdentifierPhase, World.Phase);
        // 166,248 is the first line-up slot; any choice moves the game on to the result phase.
        World.Click(166, 248);
        Assert.Equal(Progress.PosIdentifierPhase, World.Phase);
        // 185 frames after the result, the menu scene is loaded again.
        Assert.Contains("Scene 0 loaded", World.Printed(() => World.Run(185)));
        Assert.NotNull(Object.FindObjectOfType(typeof(MainMenu)));
    }

    [Fact]
    public void TheDrawPhaseShowsTheDrawingViewAndEndsByItsButtonWithTheSketchInRawImg()
    {
        // ToDrawing loads scene 1 and runs 430 frames, asserting that the draw phase has begun.
        Painter painter = World.ToDrawing();
        CameraManager cameras = CameraManager.Instance;
        Assert.True(cameras.OrtGameObj.activeSelf && cameras.CanvasSpace.activeSelf && painter.enabled);
        Assert.False(cameras.PerspGameObj.activeSelf || cameras.CanvasOver.activeSelf);
        // A short stroke inside the frame, then Finish ends the phase before its time runs out.
        World.Stroke(220, 300, 230, 300);
        World.Click(World.Tools, World.Finish);
        Assert.Equal(ControlProgressManager.Progress.PosDrawPhase, World.Phase);
        Assert.False(painter.enabled);
        Assert.Same(painter.savedTex, painter.rawImg.texture);
        // At maps 220,300 to canvas pixel 75,70, so the saved texture holds the stroke.
        Assert.Equal(Color.black, World.At(painter.savedTex, 220, 300));
        Assert.True(cameras.PerspGameObj.activeSelf && cameras.CanvasOver.activeSelf);
        Assert.False(cameras.OrtGameObj.activeSelf);
    }

    [Fact]
    public void TheLineUpShowsTheTrueFaceAmongLookAlikesAndAClickShowsTheResult()
    {
        World.ToDrawing();
        World.Click(World.Tools, World.Finish);
        World.Run(125);
        Assert.Equal(Progress.IdentifierPhase, World.Phase);
        Face assassin = ControlProgressManager.Instance.TheTrueAssassin;
        // Each pivot holds a body, and the face is looked up under that body's face pivot.
        Face[] faces = IdentifierPhase.Instance.mPivots.Select(pivot => pivot.GetComponentInChildren<Body>().facePivot.GetComponentInChildren<Face>()).ToArray();
        // Exactly one slot shows the true assassin, and every look-alike shares its beard flag.
        Assert.Single(faces, face => face == assassin);
        Assert.All(faces, face => Assert.Equal(assassin.component.hasBeard, face.component.hasBeard));
        int chosen = System.Array.IndexOf(faces, assassin);
        // Slots are 155.9 screen pixels apart from x 166, so slot 2 is clicked at x 477.8.
        World.Click(166 + 155.9f * chosen, 248);
        Assert.Same(assassin, IdentifierPhase.Instance.mChosenFace);
        Assert.Equal("You found the assassin!", PosIdentifierPhase.Instance.mResultText.text);
        World.Run(185);
        Assert.NotNull(Object.FindObjectOfType(typeof(MainMenu)));
    }

    [Fact]
    public void ChoosingAnotherFaceShowsTheAssassinGotAway()
    {
        World.ToDrawing();
        World.Click(World.Tools, World.Finish);
        World.Run(125);
        Face assassin = ControlProgressManager.Instance.TheTrueAssassin;
        // FindIndex picks the first pivot whose face is not the assassin.
        int other = IdentifierPhase.Instance.mPivots.ToList().FindIndex(pivot => pivot.GetComponentInChildren<Face>() != assassin);
        World.Click(166 + 155.9f * other, 248);
        Assert.Equal("Wrong face: the assassin got away.", PosIdentifierPhase.Instance.mResultText.text);
    }

    [Fact]
    public void TheTimerClosesOnceAtItsTimeOrWhenInterrupted()
    {
        World.Load(0);
        // A timer on a bare object in the menu scene, with no phase code driving it.
        TimerGame timer = new GameObject("timer").AddComponent<TimerGame>();
        int first = 0, second = 0;
        timer.TimeClosedEvent += () => first++;
        // StartTime(1) closes after about 60 frames: at 55 frames it has not fired, and at 65 it
        // has fired once.
        timer.StartTime(1);
        World.Run(55);
        Assert.Equal(0, first);
        World.Run(10);
        Assert.Equal(1, first);
        timer.TimeClosedEvent += () => second++;
        timer.StartTime(5);
        timer.Interrupt();
        timer.Interrupt();
        World.Run(400);
        Assert.Equal(1, first);
        Assert.Equal(1, second);
    }
}
