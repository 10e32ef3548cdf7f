using UnityEngine;
using System.Collections;

public class test : MonoBehaviour {

	public GameObject[] levels;
	public GameObject[] arrTerrainData;

	// Use this for initialization
	void Start () {
		// Indexes both arrays by the level chosen in the menu, so each must have an entry for
		// every level.
		levels[ menu.selectedLevel ].SetActive(true);
		Instantiate(arrTerrainData[menu.selectedLevel]);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator goToGameplay() {
		// Waits three seconds before switching to the gameplay scene.
		yield return new WaitForSeconds(3.0f);
		Application.LoadLevel("gameplay");
	}
}
