/*
 * Inspector-editable pair of renderers: one ear and its earring.
 */
using UnityEngine;

[System.Serializable]
public class Ear
{
	public SpriteRenderer ear;
	public SpriteRenderer earEarring;
}
