/*
 * Base type for game phases, entered by BeginPhase and left by EndPhase.
 */
using UnityEngine;

public abstract class AbstractPhase : MonoBehaviour
{
    public abstract void BeginPhase();
    public abstract void EndPhase();
}
