/*
 * Builds the line-up and takes the player's pick. BeginPhase spawns a body on each pivot, hangs
 * the true assassin's face on one body chosen at random, and gives the other bodies look-alike
 * faces. It makes a click on any body choose that body's face. The choice is kept in mChosenFace
 * for PosIdentifierPhase to judge, and ending the phase advances ControlProgressManager to the
 * next phase.
 */
using UnityEngine;

public class IdentifierPhase : AbstractPhase
{

    /// <summary>
    /// Awake stores the instance in a static field; the last one awoken is the one Instance
    /// returns.
    /// </summary>
    private static IdentifierPhase _instance;
    public static IdentifierPhase Instance { get { return _instance; } }
    public Transform mBodyPrefab;
    public Transform[] mPivots;
    [HideInInspector]
    public Face mChosenFace;

    private void Awake()
    {
        _instance = this;
    }

    override public void BeginPhase()
    {
        Face trueAssassin = ControlProgressManager.Instance.TheTrueAssassin;
        // One body, picked at random, wears the true face; the others wear look-alikes of it.
        int assassinIndex = Random.Range(0, mPivots.Length);
        for (int i = 0; i < mPivots.Length; i++)
        {
            Transform body = DarkTonic.CoreGameKit.PoolBoss.Spawn(mBodyPrefab, mPivots[i].position, Quaternion.identity, mPivots[i]);
            Body bodyComponent = body.GetComponent<Body>();
            bodyComponent.setBody();

            Face face;
            if (i == assassinIndex)
            {
                face = trueAssassin;
                face.transform.SetParent(bodyComponent.facePivot);
                face.transform.localPosition = Vector3.zero;
                face.gameObject.SetActive(true);
            }
            else
            {
                Transform tempFace = DarkTonic.CoreGameKit.PoolBoss.Spawn(ControlProgressManager.Instance.PrefabFace, bodyComponent.facePivot.position, Quaternion.identity, bodyComponent.facePivot);
                face = tempFace.GetComponent<Face>();
                face.makeOtherHeads(trueAssassin);
            }
            // face is declared inside the loop, so each lambda captures its own body's face, not
            // the last one spawned.
            body.GetComponent<ClickDetect>().action = () => ChooseFace(face);
        }
    }

    private void ChooseFace(Face face)
    {
        mChosenFace = face;
        EndPhase();
    }

    public override void EndPhase()
    {
        ControlProgressManager.Instance.mCurrentPhase += 1;
        ControlProgressManager.Instance.RunningProgress();
    }

}
