/*
 * Turns an on-screen steering wheel by mouse in the macOS editor or by touch elsewhere, and
 * exposes the result in wheelAngle, clamped to ±maximumAngle. InitializeSteering measures the
 * wheel's screen rectangle once with getBoundingRect, so the wheel and the GUI camera must already
 * be placed when Start runs. While the wheel is held, each frame adds the change in angle between
 * the pointer and the wheel centre. Once released, the angle returns to zero at wheelFreeSpeed
 * degrees per second. The static points and pos arrays are scratch buffers reused by every
 * getBoundingRect call.
 */
using UnityEngine;

public class SteeringControl : MonoBehaviour {

	public float wheelSize = 256;
	public float wheelAngle = 0.0f;
	public float wheelFreeSpeed = 200.0f;
	public float maximumAngle = 85.0f;
	public Vector2 deltaPivot = Vector2.zero;
	private Rect wheelPosition;
	private Vector2 wheelCenter;
	private bool wheelBeingHeld = true;
	private float wheelTempAngle = 0;
	private int touchId = -1;
	private Vector2 touchPosition = Vector2.zero;
	private	Transform trBtnSteering;
	private Rect rectSteering;	
	public Camera camGUI;
	
	const int Size = 8;
	public static Vector3[] points = new Vector3[Size];
	public static Vector3[] pos = new Vector3[Size];
	
	public void InitializeSteering(){
		trBtnSteering = transform;
		wheelBeingHeld = false;
		rectSteering = getBoundingRect (trBtnSteering,camGUI);
		wheelPosition = rectSteering;
		// The rectangle is in GUI space with y from the top, so the centre's y is flipped back to
		// screen space (origin bottom-left) to match mouse and touch positions.
		wheelCenter = new Vector2(wheelPosition.x + wheelPosition.width * 0.5f, Screen.height - wheelPosition.y - wheelPosition.height * 0.5f);
		wheelAngle = 0;
	}
	
	void Start () {
		InitializeSteering();
	}
	
	void Update () {
	
	}
	
	void LateUpdate () {
		if (Application.platform == RuntimePlatform.OSXEditor) {
			if (wheelBeingHeld) {
				Vector2 mousePosition = Input.mousePosition;
				// Vector2.Angle is unsigned (0 to 180), so the side of the centre decides the
				// sign: right of centre lowers wheelAngle and left raises it.
				float angle = Vector2.Angle(Vector2.up, mousePosition - wheelCenter);
				// Pointer movement within 20 pixels of the centre does not turn the wheel, but
				// wheelTempAngle is still updated below, so the next move starts from the current
				// angle.
				if (Vector2.Distance(mousePosition, wheelCenter) > 20)
				{
					if (mousePosition.x > wheelCenter.x)
						wheelAngle -= angle - wheelTempAngle;
					else
						wheelAngle += angle - wheelTempAngle;
				}
				if (wheelAngle > maximumAngle)
					wheelAngle = maximumAngle;
				else if (wheelAngle < -maximumAngle)
					wheelAngle = -maximumAngle;
				wheelTempAngle = angle;
				if (Input.GetMouseButtonUp(0))
					wheelBeingHeld = false;
			} else
			{
				if (Input.GetMouseButtonDown(0))
				{
					// Contains is tested against the GUI-space rectangle, hence the flipped y.
					if (wheelPosition.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
					{
						wheelBeingHeld = true;
						wheelTempAngle = Vector2.Angle(Vector2.up, (Vector2)Input.mousePosition - wheelCenter);
					}
				}
				if (!Mathf.Approximately(0.0f, wheelAngle))
				{
					float delta = wheelFreeSpeed * Time.deltaTime;
					// Snaps to zero instead of overshooting: at 200°/s and 60 fps the delta is
					// about 3.3, so an angle of 2 becomes 0. The early return also skips the
					// rotation update at the end for that frame.
					if (Mathf.Abs(delta) > Mathf.Abs(wheelAngle))
					{
						wheelAngle = 0.0f;
						return;
					}
					if (wheelAngle > 0)
						wheelAngle -= delta;
					else
						wheelAngle += delta;
				}
			}
		} else {
			if(wheelBeingHeld){
				foreach(Touch touch in Input.touches){
					// Only the finger that grabbed the wheel is read; if it is absent this frame,
					// touchPosition keeps its last value.
					if(touch.fingerId==touchId){
						touchPosition = touch.position;
						if(touch.phase==TouchPhase.Ended || touch.phase==TouchPhase.Canceled){
							wheelBeingHeld = false;
						}					
					}
				}
				float angle = Vector2.Angle(Vector2.up, touchPosition - wheelCenter);
				if (Vector2.Distance(touchPosition, wheelCenter) > 20)
				{
					if (touchPosition.x > wheelCenter.x)
						wheelAngle -= angle - wheelTempAngle;
					else
						wheelAngle += angle - wheelTempAngle;
				}
				if (wheelAngle > maximumAngle)
					wheelAngle = maximumAngle;
				else if (wheelAngle < -maximumAngle)
					wheelAngle = -maximumAngle;
				wheelTempAngle = angle;
			}else{
				foreach(Touch touch in Input.touches){
					Debug.Log("000");
					if(touch.phase==TouchPhase.Began )
					{
						if (wheelPosition.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
						{
							wheelBeingHeld = true;
							wheelTempAngle = Vector2.Angle(Vector2.up, touch.position - wheelCenter);
							// Stores the grabbing finger's id so later frames follow only that
							// touch.
							touchId = touch.fingerId;
						}
					}					
				}
				if (!Mathf.Approximately(0.0f, wheelAngle)){
					float delta = wheelFreeSpeed * Time.deltaTime;
					if (Mathf.Abs(delta) > Mathf.Abs(wheelAngle))
					{
						wheelAngle = 0.0f;
						return;
					}
					if (wheelAngle > 0)
						wheelAngle -= delta;
					else
						wheelAngle += delta;
				}			
			}
		}
		// Applies the angle as a rotation about the Z axis, which faces the GUI camera.
		trBtnSteering.localRotation = Quaternion.Euler(0, 0, wheelAngle);
	}
	
/* Get a bouding rectangle (in gui space) for a GameObject */
	public static Rect getBoundingRect(Transform obj,Camera cam){
		return getBoundingRect(obj, cam, new Rect(0,0,0,0));
	}
	
	public static Rect getBoundingRect(Transform obj,Camera cam, Rect buffer) 
	{
		
		// obj must carry a Renderer; its bounds are a world-space axis-aligned box.
		Vector3 center = obj.GetComponent<Renderer>().bounds.center;
		Vector3 extents = obj.GetComponent<Renderer>().bounds.extents;
		
		// Create the 8 points of a bounding cube (world space).
		pos[0] = new Vector3(center.x - extents.x, center.y - extents.y, center.z - extents.z);
		pos[1] = new Vector3(center.x - extents.x, center.y - extents.y, center.z + extents.z);
		
		pos[2] = new Vector3(center.x - extents.x, center.y + extents.y, center.z - extents.z);
		pos[3] = new Vector3(center.x - extents.x, center.y + extents.y, center.z + extents.z);
		
		pos[4] = new Vector3(center.x + extents.x, center.y - extents.y, center.z - extents.z);
		pos[5] = new Vector3(center.x + extents.x, center.y - extents.y, center.z + extents.z);
		
		pos[6] = new Vector3(center.x + extents.x, center.y + extents.y, center.z - extents.z);
		pos[7] = new Vector3(center.x + extents.x, center.y + extents.y, center.z + extents.z);
		
		// Convert positions from world-space to gui space (ignoring depth)
		// And finding minimum and maximum bounds in each axis
		for (int i = 0; i < points.Length; ++i) 
		{
			points[i] = cam.WorldToScreenPoint(pos[i]);
			
			// Invert y to get it into UnityGUI space
			points[i].y = Screen.height-points[i].y;
		}
		float minx, maxx, miny, maxy;
		minx = maxx = points[0].x;
		miny = maxy = points[0].y;
		for (int i = 0; i < points.Length; ++i) 
		{
			// else if is enough because min and max both start at point 0, so one point can only
			// extend one side of an axis.
			if (points[i].x < minx)
				minx = points[i].x;
			else if (points[i].x > maxx)
				maxx = points[i].x;
			if (points[i].y < miny)
				miny = points[i].y;
			else if (points[i].y > maxy)
				maxy = points[i].y;
		}
		// buffer.xMin and buffer.yMin shift the origin left and up, and buffer.xMax and
		// buffer.yMax add to the width and height; the default zero Rect leaves the projected box
		// unchanged.
		return new Rect(minx - buffer.xMin, miny - buffer.yMin, maxx - minx + buffer.xMax, maxy - miny + buffer.yMax);
	}
}
