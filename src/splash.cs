using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleSQL;
using UnityEngine.SceneManagement;

public class splash : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine(loadMenu());
	}
	
	// Update is called once per frame
	void Update () {

	}

	IEnumerator loadMenu() {
		// Holds the splash for one second before switching to the menu scene.
		yield return new WaitForSeconds(1.0f);
		SceneManager.LoadScene("menu");
	}
}
