/*
 * Inspector-editable flags for which facial hair and earring options are present.
 */
using UnityEngine;

[System.Serializable]
public class hasComponent 
{
	public bool hasHair;
	public bool hasMustache;
	public bool hasBeard;
	public bool hasGoatee;
	public bool hasLeftEarring;
	public bool hasRightEarring;
	public bool noEarring;
}
