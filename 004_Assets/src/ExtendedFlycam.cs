/*
 * Free-fly camera that works only while the right mouse button is held. While held, the cursor is
 * locked and mouse movement adds to pitch and yaw. The movement axes push the object along its
 * forward and right directions, Shift scales speed up, Ctrl scales it down, and E and Q climb or
 * descend. Start seeds the angles from the main camera's current Euler angles. Releasing the
 * button unlocks the cursor.
 */
using UnityEngine;

public class ExtendedFlycam : MonoBehaviour
{
	float rotationX = 0.0f;
	float rotationY = 0.0f;
	public float cameraSensitivity = 5.0f;
	public float climbSpeed = 5.0f;
	public float normalMoveSpeed = 0.1f;
	public float slowMoveFactor = 0.25f;
	public  float fastMoveFactor = 3.0f;

	void Start ()
	{
		Screen.lockCursor = false;

		Camera cam = Camera.main;

		Transform transform = cam.gameObject.transform;
		Vector3 theRotation = transform.localEulerAngles;
		rotationX = theRotation.x;
		rotationY = theRotation.y;
	}
	
	void Update ()
	{

		if(Input.GetMouseButton(1))
		{
			Screen.lockCursor = true;				
			Time.captureFramerate = 0; // unlock the framerate

			float deltaFramerate = Time.deltaTime;

			rotationX += Input.GetAxis("Mouse Y") * cameraSensitivity;
			rotationY += Input.GetAxis("Mouse X") * cameraSensitivity;
			// Pitch is clamped to ±90 degrees so the view cannot flip over the top.
			rotationX = Mathf.Clamp(rotationX, -90, 90);	

			// Yaw is applied about world up first, then pitch about the yawed left axis. Reversing
			// the order would tilt the yaw axis.
			transform.localRotation = Quaternion.AngleAxis(rotationY, Vector3.up);
			transform.localRotation *= Quaternion.AngleAxis(rotationX, Vector3.left);
			
			if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
			{
				// Planar steps are per frame, not scaled by deltaTime. At full axis input, Shift
				// moves 0.1 × 3 = 0.3 units per frame and Ctrl moves 0.1 × 0.25 = 0.025.
				transform.position += transform.forward * (normalMoveSpeed * fastMoveFactor) * Input.GetAxis("Vertical");
				transform.position += transform.right * (normalMoveSpeed * fastMoveFactor) * Input.GetAxis("Horizontal");
			}
			else if(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
			{
				transform.position += transform.forward * (normalMoveSpeed * slowMoveFactor) * Input.GetAxis("Vertical");
				transform.position += transform.right * (normalMoveSpeed * slowMoveFactor) * Input.GetAxis("Horizontal");
			}
			else
			{
				transform.position += transform.forward * normalMoveSpeed * Input.GetAxis("Vertical");
				transform.position += transform.right * normalMoveSpeed * Input.GetAxis("Horizontal");
			}
			
	
			// Climbing is scaled by deltaTime, so it is 5 units per second regardless of frame
			// rate.
			if (Input.GetKey(KeyCode.E))
			{ transform.position += transform.up * climbSpeed   * deltaFramerate; }
			if (Input.GetKey(KeyCode.Q))
			{ transform.position -= transform.up * climbSpeed   * deltaFramerate; }
		}
		else
		{
			Screen.lockCursor = false;	
		}
	}
}
