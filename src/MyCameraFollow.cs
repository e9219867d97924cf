/*
 * Moves a chase camera in LateUpdate toward a smoothed point behind the plane chosen in
 * AirplaneChooser, above or below it in the plane's own space. The camera also aims along the
 * plane's up axis, and it stops following once Global.crashFlag is set.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/My Smooth Follow")]
public class MyCameraFollow : MonoBehaviour {

	private Transform target;
	
	//-----PUBLIC FIELDS-----
	public float distance = 10.0f;
	public float height = 3.0f;
	
	public float damping = 5.0f;
	public float rotationDamping;
	
	public float h = 3f;
	
	//Init
	public virtual void  Awake(){}
	
	//Init
	public virtual void  Start()
	{
		target = AirplaneChooser.airplane.transform;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	private Vector3 velocity = Vector3.zero;
	
	//LateUpdate is called after Update
	public virtual void  LateUpdate()
	{
		if (!Global.crashFlag && target != null)
		{
			// When the plane pitches faster than 0.4 rad/s about the camera's x axis, h eases
			// toward -height; each frame closes 2% of the gap, so h = 3 becomes 3 + (-3 - 3) *
			// 0.02 = 2.88.
			if (transform.InverseTransformDirection(target.rigidbody.angularVelocity).x > 0.4f)
			{
				h = Mathf.Lerp(h, -height, 0.02f);
			}
			else
			{
				h = Mathf.Lerp(h, +height, 0.02f);
			}
				
			Vector3 wantedPosition = target.TransformPoint(0, h, -distance);
			transform.position = Vector3.SmoothDamp(transform.position, wantedPosition,
				ref velocity, 1 / damping);
			// Aiming three units along the plane's up axis, with that axis as the camera's up,
			// keeps the view rolling with the plane.
			transform.LookAt(target.position + target.up * 3, target.up);
		}
	}
	
}
