/*
 * Forwards mouse-down on this object's collider to an assignable callback.
 */
using UnityEngine;

public class ClickDetect : MonoBehaviour
{
    public System.Action action;
    void OnMouseDown()
    {
        if (action != null)
        {
            action();
        }
    }
}
