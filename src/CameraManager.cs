/*
 * Holds Inspector-assigned references to two cameras, their game objects and two canvases, shared
 * through the Singleton base class.
 */
using UnityEngine;

public class CameraManager : Singleton<CameraManager>
{
    
    public GameObject OrtGameObj;
    public GameObject PerspGameObj;
    public Camera CameraOrt;
    public Camera CameraPer;

    // 캔버스
    public GameObject CanvasOver;
    public GameObject CanvasSpace;

	protected override void Awake ()
	{
		base.Awake ();
	}
}
