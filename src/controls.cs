using UnityEngine;

/// <summary>
/// In-game controls UI, found by gameplay as "controlsUI". Its buttons are turned off while a popup
/// shows, and tsTotalTime is the time spent on the level.
/// </summary>
public class controls : MonoBehaviour {

	public ObserverCollider[] allColliders;
	public System.TimeSpan tsTotalTime = System.TimeSpan.Zero;

	// Update is called once per frame
	void Update () {
		// Scaled time, so the clock stops while a popup freezes the game.
		tsTotalTime += System.TimeSpan.FromSeconds(Time.deltaTime);
	}
}
