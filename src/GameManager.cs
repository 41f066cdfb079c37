/*
 * Fills the scene with faces at startup. One pooled face spawned under facePivot gets a random
 * head, then one face per pivotList entry is spawned and built by makeOtherHeads from that first
 * face.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	public Transform facePrefab;

	public Transform facePivot;

    public Transform[] pivotList;

    Face currentFace;

    // Start is called before the first frame update
    void Start() {
		var newObj = DarkTonic.CoreGameKit.PoolBoss.Spawn(facePrefab, facePivot.position, Quaternion.identity, facePivot);
		if(newObj != null) {
			// Scale and local position are reset so each pooled face sits exactly on its parent
			// pivot.
			newObj.localScale = Vector3.one;
			newObj.localPosition = Vector3.zero;
			currentFace = newObj.GetComponent<Face>();
			if(currentFace != null) {
        		currentFace.makeRandomHead();
			}
		}

		for(int i = 0; i < pivotList.Length; i++) {
				newObj = DarkTonic.CoreGameKit.PoolBoss.Spawn(facePrefab, pivotList[i].position, Quaternion.identity, pivotList[i]);
				if(newObj != null) {
					newObj.localScale = Vector3.one;
					newObj.localPosition = Vector3.zero;
					Face otherFace = newObj.GetComponent<Face>();
					if(otherFace != null) {
						// The first face is passed in, and it stays null if its spawn or Face
						// lookup failed.
						otherFace.makeOtherHeads(currentFace);
					}
				}
		}
    }
}
