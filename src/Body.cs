/*
 * Randomizes a character body: setBody picks a sprite, a tint and an animator state by name, each
 * uniformly at random from the inspector arrays.
 */
using UnityEngine;

public class Body : MonoBehaviour {

	public Sprite[] bodySprites;
	public SpriteRenderer body;
	public Transform facePivot;
	public Color[] bodyColors;
	public string[] mAnimatorsType;
	public Animator highlightAnimator;

	[HideInInspector]
	public Animator animator;

	void Awake(){
		animator = GetComponent<Animator> ();
	}

	public void setBody(){
		// An empty or null sprite array leaves the body with no sprite.
		body.sprite = sort (bodySprites);
		body.color = bodyColors [Random.Range (0, bodyColors.Length)];
		animator.Play (mAnimatorsType [Random.Range (0,mAnimatorsType.Length)]);
	}

	private Sprite sort(Sprite[] spriteList){
		Sprite result = null;
		if (spriteList!=null && spriteList.Length > 0) {
			result = spriteList [Random.Range (0, spriteList.Length)];
		}
		return result;
	}
}
