/*
 * Runs the timed drawing phase. It swaps the perspective view for the orthographic drawing view
 * and enables the Painter. When the timer's close event fires, it disables the Painter, shows the
 * drawing and advances to the next phase.
 */
using UnityEngine;

public class DrawPhase : AbstractPhase
{

    private static DrawPhase _instance;
    public static DrawPhase Instance { get { return _instance; } }
    public GameObject mPainter;

    private void Awake()
    {
        _instance = this;
    }

    override public void BeginPhase()
    {

        TimerGame.Instance.TimeClosedEvent += EndPhase;
        CameraManager.Instance.PerspGameObj.SetActive(false);
        CameraManager.Instance.CanvasOver.SetActive(false);
        mPainter.SetActive(true);
        CameraManager.Instance.OrtGameObj.SetActive(true);
        CameraManager.Instance.CanvasSpace.SetActive(true);
        TimerGame.Instance.StartTime(90);

        // Painter disables itself in Awake, so its Update reads the mouse only once this line
        // enables it.
        Painter.Instance.enabled = true;

    }

    public override void EndPhase()
    {
        Painter.Instance.enabled = false;
        SoundEffectsPlayer.Instance.Stop("sfx-pencil");
        Painter.Instance.ExportToRawImg();
        

        // This relies on PosDrawPhase directly following DrawPhase in the Progress enum.
        ControlProgressManager.Instance.mCurrentPhase += 1;
        ControlProgressManager.Instance.RunningProgress();

    }

    /// <summary>
    /// Ends drawing early by interrupting the timer rather than calling EndPhase directly.
    /// </summary>
    public void StartPosDrawPhase()
    {
        SoundEffectsPlayer.Instance.Play("sfx-button");
        TimerGame.Instance.Interrupt();
    }

}
