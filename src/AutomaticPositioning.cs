using UnityEngine;

/// <summary>
/// Places its object at a fixed point of the screen, given in viewport coordinates (0,0 bottom left
/// to 1,1 top right), through the GUI camera, so an edge button stays at the edge.
/// </summary>
public class AutomaticPositioning : MonoBehaviour {

	public Camera camGUI;
	public Vector2 viewportPos;

	public void SetPos () {
		Vector3 pos = camGUI.ViewportToWorldPoint(new Vector3(viewportPos.x, viewportPos.y, 0.0f));
		// Keeps its own depth.
		transform.position = new Vector3(pos.x, pos.y, transform.position.z);
	}
}
