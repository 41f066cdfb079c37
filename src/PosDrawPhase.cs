/*
 * Leaves the drawing. It hides the drawing view and its tool canvas, shows the perspective view
 * with the sketch, and after two seconds advances to the next phase.
 */
using UnityEngine;

public class PosDrawPhase : AbstractPhase
{

    private static PosDrawPhase _instance;
    public static PosDrawPhase Instance { get { return _instance; } }

    private void Awake()
    {
        _instance = this;
    }

    override public void BeginPhase()
    {
        // EndPhase runs just once, because TimerGame clears its subscribers before it calls them.
        TimerGame.Instance.TimeClosedEvent += EndPhase;
        // Back from the drawing view; CanvasOver holds rawImg, where DrawPhase put the sketch.
        CameraManager.Instance.OrtGameObj.SetActive(false);
        CameraManager.Instance.CanvasSpace.SetActive(false);
        CameraManager.Instance.PerspGameObj.SetActive(true);
        CameraManager.Instance.CanvasOver.SetActive(true);
        TimerGame.Instance.StartTime(2);
    }

    public override void EndPhase()
    {
        ControlProgressManager.Instance.mCurrentPhase += 1;
        ControlProgressManager.Instance.RunningProgress();
    }

}
