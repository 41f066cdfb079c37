/*
 * Inspector-editable renderers and pivot for one eye: open, closed and eyebrow.
 */
using UnityEngine;

[System.Serializable]
public class Eye
{
	public Transform eyePivot;
	public SpriteRenderer eyeOpen;
	public SpriteRenderer eyeClose;
	public SpriteRenderer eyebrow;
}
