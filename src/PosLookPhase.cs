/*
 * Hides the true assassin's face, waits two seconds, then advances ControlProgressManager to the
 * next phase.
 */
using UnityEngine;

public class PosLookPhase : AbstractPhase
{

    private static PosLookPhase _instance;
    public static PosLookPhase Instance { get { return _instance; } }

    private void Awake()
    {
        _instance = this;
    }

    override public void BeginPhase()
    {
        // The subscription comes before StartTime, so the timer's firing reaches EndPhase.
        TimerGame.Instance.TimeClosedEvent += EndPhase;
        // The face goes out of sight before the drawing starts.
        ControlProgressManager.Instance.TheTrueAssassin.gameObject.SetActive(false);
        TimerGame.Instance.StartTime(2);
    }

    public override void EndPhase()
    {
        ControlProgressManager.Instance.mCurrentPhase += 1;
        ControlProgressManager.Instance.RunningProgress();
    }

}
