using UnityEngine;

/// <summary>
/// Counts the seconds of a phase down and raises TimeClosedEvent once when they run out or are
/// interrupted.
/// </summary>
public class TimerGame : MonoBehaviour
{
    private static TimerGame _instance;
    public static TimerGame Instance { get { return _instance; } }

    public event System.Action TimeClosedEvent;

    private float mTimeLeft;
    private bool mRunning;

    private void Awake()
    {
        _instance = this;
    }

    public void StartTime(int seconds)
    {
        mTimeLeft = seconds;
        mRunning = true;
    }

    void Update()
    {
        if (mRunning)
        {
            mTimeLeft -= Time.deltaTime;
            if (mTimeLeft <= 0)
            {
                CloseTime();
            }
        }
    }

    public void Interrupt()
    {
        if (mRunning)
        {
            CloseTime();
        }
    }

    private void CloseTime()
    {
        mRunning = false;
        // The subscribers are dropped before they are called: every phase subscribes in BeginPhase and
        // none unsubscribes, and the next phase subscribes from inside this call.
        System.Action closed = TimeClosedEvent;
        TimeClosedEvent = null;
        if (closed != null)
        {
            closed();
        }
    }
}
