/*
 * Drives the game through an ordered series of phases, each a singleton whose BeginPhase is called
 * when mCurrentPhase selects it. A phase finishes by incrementing mCurrentPhase and calling
 * RunningProgress again, so the enum's declaration order is the play order. At start it also
 * spawns one Face from a pool and randomizes it as TheTrueAssassin.
 */
using UnityEngine;

public class ControlProgressManager : MonoBehaviour
{
    public enum Progress
    {
        LookPhase,
        PosLookPhase,
        DrawPhase,
        PosDrawPhase,
        IdentifierPhase,
        PosIdentifierPhase,
    }

    /// <summary>
    /// Set in Awake, so Instance is null for any code that runs before this object's Awake.
    /// </summary>
    private static ControlProgressManager _instance;
    public static ControlProgressManager Instance { get { return _instance; } }
    [HideInInspector]
    public Progress mCurrentPhase;

    public Transform PrefabFace;
    public Transform mFacePivot;
    [HideInInspector]
    public Face TheTrueAssassin;
    private void Awake()
    {
        _instance = this;
    }

    // Start is called before the first frame update
    public void Start()
    {
        CameraManager.Instance.CanvasSpace.SetActive(false);
        mCurrentPhase = Progress.LookPhase;
        RunningProgress();

        // The face is spawned as a child of mFacePivot at its position. The null checks skip setup
        // if the pool returns nothing or the object has no Face.
        Transform tempFace = DarkTonic.CoreGameKit.PoolBoss.Spawn(PrefabFace, mFacePivot.position, Quaternion.identity, mFacePivot);
        if(tempFace != null)
        {            
            TheTrueAssassin = tempFace.GetComponent<Face>();
            if(TheTrueAssassin != null)
            {                
                TheTrueAssassin.makeRandomHead();
            }

        }
    }

    public void RunningProgress()
    {
        // There is no default case. Incrementing past PosIdentifierPhase gives a value no case
        // matches, so no phase begins.
        switch (mCurrentPhase)
        {
            case Progress.LookPhase:
                LookPhase.Instance.BeginPhase();
                break;
            case Progress.PosLookPhase:
                PosLookPhase.Instance.BeginPhase();
                break;
            case Progress.DrawPhase:
                DrawPhase.Instance.BeginPhase();
                break;
            case Progress.PosDrawPhase:
                PosDrawPhase.Instance.BeginPhase();
                break;
            case Progress.IdentifierPhase:
                IdentifierPhase.Instance.BeginPhase();
                break;
            case Progress.PosIdentifierPhase:
                PosIdentifierPhase.Instance.BeginPhase();
                break;

        }
    }
}
