/*
 * Calls gameplay.showLevelClear when a collider whose root object is tagged tagplayer enters this
 * trigger.
 */
using UnityEngine;

public class levelclear: MonoBehaviour {

	private gameplay objGamePlay;

	void Start () {
		objGamePlay = GameObject.Find("scriptObject").GetComponent<gameplay>();
	}
	void Update () {

	}

	void OnTriggerEnter (Collider collider) {
		if( collider.transform.root.tag == "tagplayer") {
			objGamePlay.showLevelClear();
		}
	}
}
