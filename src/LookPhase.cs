/*
 * Opens the round. It shows the perspective view and CanvasOver, and when the five-second timer
 * fires it advances ControlProgressManager to the next phase.
 */
using UnityEngine;

public class LookPhase : AbstractPhase
{

    private static LookPhase _instance;
    public static LookPhase Instance { get { return _instance; } }

    private void Awake()
    {
        _instance = this;
    }

    override public void BeginPhase()
    {
        // The handler is subscribed on each BeginPhase, because TimerGame drops all subscribers
        // when it fires.
        TimerGame.Instance.TimeClosedEvent += EndPhase;
        CameraManager.Instance.PerspGameObj.SetActive(true);
        CameraManager.Instance.CanvasOver.SetActive(true);
        // Five seconds to memorise the assassin's face.
        TimerGame.Instance.StartTime(5);
    }

    public override void EndPhase()
    {
        ControlProgressManager.Instance.mCurrentPhase += 1;
        ControlProgressManager.Instance.RunningProgress();
    }

}
