/*
 * Follows the chosen truck, found by the name "Player" plus the stored selectedcar index, and
 * switches between a chase view and a top-down view. Start finds the target and sets the chase
 * distance for that truck, changeCamera toggles the view, and LateUpdate moves the camera after
 * the truck has moved each frame.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour {

	public Transform target;
	private Transform transform;
	public float distance = 0.2f;
	public float height = 0.08f;
	public float heightDamping = 70.0f;
	public float rotationDamping = 10.0f;
	public Camera camMain;
	int cameraNo=0;
	private int carNo = 4;
	
	void Start () {
		transform = gameObject.transform;
		// The scene needs an object with the matching name, e.g. "Player0" when selectedcar is
		// unset and GetInt returns 0, or the .transform access throws.
		target = GameObject.Find("Player"+PlayerPrefs.GetInt("selectedcar")).transform;
		setDistance();
	}
	
	public void changeCamera (){		
		if(cameraNo==0){
			cameraNo=1;
			distance = 13.0f;
			height = 10.0f;
		}else
		if(cameraNo==1){
			cameraNo=0;
			setDistance();
		}
	}
	
	private void setDistance(){
		switch(PlayerPrefs.GetInt("selectedcar")){
			case 0 : distance = 6.0f;height = 4.0f;
				break;
			case 1 : distance = 7.5f;height = 4.0f;
				break;
			case 2 : distance = 7.0f;height = 4.0f;
				break;
			case 3 : distance = 7.0f;height = 4.0f;
				break;
			case 4 : distance = 9.0f;height = 4.5f;
				break;
		}
	}
	
	void LateUpdate () {
		var wantedRotationAngle = target.eulerAngles.y;
		var wantedHeight = target.position.y + height;
		var currentRotationAngle = transform.eulerAngles.y;
		var currentHeight = transform.position.y;
		// Damping times deltaTime is the lerp fraction: at 60 fps rotationDamping 10 gives about
		// 0.17, so the camera closes roughly a sixth of the yaw gap each frame.
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		transform.position = target.position;
		// Puts the camera distance units behind the target along the smoothed yaw, e.g. yaw 0 and
		// distance 6 put it 6 units toward -Z.
		transform.position -= currentRotation * Vector3.forward * distance;
		var pos = transform.position;
		pos.y = currentHeight;
		if(cameraNo==0){
			transform.position = pos;
		}else{
			transform.position = new Vector3(target.position.x,(target.position.y+14),target.position.z);
		}
		transform.LookAt (target);
		if(cameraNo==0){
			// A fixed 23° downward pitch (chase) or 90° (top-down) replaces the LookAt rotation,
			// so only yaw follows the truck.
			transform.localRotation = Quaternion.Euler (23, currentRotationAngle, 0);
		}else{
			transform.localRotation = Quaternion.Euler (90, currentRotationAngle, 0);
		}
	}
}
