/*
 * Destroys the GameObject it is attached to as soon as Start runs.
 */
using UnityEngine;

public class SuicideGameObject : MonoBehaviour {
	void Start () {
		Destroy(this.gameObject);
	}
}
