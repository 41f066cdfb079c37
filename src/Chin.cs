/*
 * Sets the goatee on a chin: its visibility, a random sprite from goateeSprites and the facial
 * hair color.
 */
using UnityEngine;

public class Chin : MonoBehaviour {

    public SpriteRenderer chin;
	public SpriteRenderer goatee;
	public Sprite[] goateeSprites;

	public void setGoatee(Color facialHairColor, bool enabled){
		goatee.enabled = enabled;
		// A sprite and color are assigned even when the goatee is disabled.
		goatee.sprite = sort ( goateeSprites );
		goatee.color = facialHairColor;
	}

	private Sprite sort(Sprite[] spriteList){
		Sprite result = null;
		if (spriteList!=null && spriteList.Length > 0) {
			result = spriteList [Random.Range (0, spriteList.Length)];
		}
		return result;
	}
}
