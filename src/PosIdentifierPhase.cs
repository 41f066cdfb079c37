/*
 * Ends the round. It compares the face chosen in IdentifierPhase with the true assassin, shows and
 * logs the verdict, and loads scene 0 after three seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PosIdentifierPhase : AbstractPhase
{

    private static PosIdentifierPhase _instance;
    public static PosIdentifierPhase Instance { get { return _instance; } }
    public Text mResultText;

    private void Awake()
    {
        _instance = this;
    }

    override public void BeginPhase()
    {
        TimerGame.Instance.TimeClosedEvent += EndPhase;
        // Only the very object placed on the assassin's body matches. Look-alikes are other
        // objects, however alike they look.
        if (IdentifierPhase.Instance.mChosenFace == ControlProgressManager.Instance.TheTrueAssassin)
        {
            mResultText.text = "You found the assassin!";
        }
        else
        {
            mResultText.text = "Wrong face: the assassin got away.";
        }
        Debug.Log(mResultText.text);
        TimerGame.Instance.StartTime(3);
    }

    // The last phase: the game goes back to the main menu.
    public override void EndPhase()
    {
        SceneManager.LoadScene(0);
    }

}
