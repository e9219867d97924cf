/*
 * A variant controller that reads speed from the rigidbody each frame and lets LateUpdate keep
 * that speed along the heading. FixedUpdate adds keyboard roll and pitch torque on the Windows
 * editor or player. It then adds tilt roll and a pitch torque chosen from tilt x. Last, it adds
 * forward thrust or braking from touches on either screen half.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Controls1 : MonoBehaviour {
	
	
	public float maxSpeed;
	public float maxHorizontalAngle;
	public float maxVerticalAngle;
	
	[System.NonSerialized]
	public static Vector3 localAngularVelocity;
	
	private float speed;
	private float horizontalAngle;
	private float verticalAngle;
	[System.NonSerialized]
	public static float rollAngle;
	
	public GUIText CalibrateText;
	private float startVertical;
	private bool startFlag;
	
	public virtual void Start(){
		maxSpeed = 100;
		maxHorizontalAngle = 3;
		maxVerticalAngle = 3;
		
	}
	
	public virtual void Update(){
		// Speed is read back after physics, so thrust changes it and LateUpdate then points it
		// along forward.
		speed = rigidbody.velocity.magnitude;
		localAngularVelocity = transform.InverseTransformDirection(rigidbody.angularVelocity);
		horizontalAngle = Mathf.Abs(localAngularVelocity.y);
		verticalAngle = Mathf.Abs(localAngularVelocity.x);
		// Folds eulerAngles.z into 0..180, so 350 becomes 10 and 90 stays 90.
		rollAngle = transform.eulerAngles.z;
		if(rollAngle > 180){
			rollAngle = Mathf.Abs(360 - rollAngle);
		}
	}
	
	public virtual void LateUpdate(){	
// Enforce constant velocity in the airplane's heading
		rigidbody.velocity = transform.forward * speed;
	}
	
	public virtual void FixedUpdate(){
		float inputVertical = 0;
		float inputHorizontal;
		// Keyboard input is read only on Windows; elsewhere inputVertical stays 0 and feeds pitch.
		if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer){
			if(Input.GetButton("Fire1"))
				startFlag = true;
			inputHorizontal = Input.GetAxisRaw("Horizontal");
			if(inputHorizontal<0)
				rigidbody.AddRelativeTorque(Vector3.back * 5000 * inputHorizontal);//roll left
			else if(inputHorizontal>0)		
				rigidbody.AddRelativeTorque(Vector3.back * 5000 * inputHorizontal);//roll right

			inputVertical = Input.GetAxisRaw("Vertical");
			// Keyboard pitch torque applies only while the pitch rate is under maxVerticalAngle,
			// set to 3 in Start.
			if(verticalAngle < maxVerticalAngle) {
			rigidbody.AddRelativeTorque(Vector3.right * 10000 * inputVertical);//up down
			}
		}
		// pitch keeps its Vertical-axis value only while tilt x is between -0.8 and -0.4; outside
		// that band it becomes 1 or -1.
		var pitch = inputVertical;
		inputVertical = Input.acceleration.x; 
		inputHorizontal =  -Input.acceleration.y;
		// Off Windows, tilt x of -0.6 gives pitch 0 and -0.2 gives pitch 1.
		if (inputVertical > -0.4f){
			pitch = 1;
		} else if (inputVertical < -0.8f) {
			pitch = -1;
		}
		
		var throttle = 0;
		if(Input.touchCount > 0){
			for(var i = 0; i< Input.touchCount; i=i+1){
				// A touch on the right half gives 1 and on the left half -1; the last touch wins.
				if(Input.GetTouch(i).position.x < (Screen.width/2)){
					throttle = -1;
				}
				if(Input.GetTouch(i).position.x > (Screen.width/2)){
					throttle = 1;
				}
			}
		}
		
		// maxSpeed only stops extra thrust, not braking; speed is still carried forward by LateUpdate.
		if(speed < maxSpeed || throttle < 0)
			rigidbody.AddRelativeForce(Vector3.forward * 10000 * throttle);
		
		// Tilt roll has a dead zone of 0.1 on either side.
		if(inputHorizontal<-0.1f)
			rigidbody.AddRelativeTorque(Vector3.back * 5000 * inputHorizontal);
		else if(inputHorizontal>0.1f)		
			rigidbody.AddRelativeTorque(Vector3.back * 5000 * inputHorizontal);
			
		rigidbody.AddRelativeTorque(Vector3.right * 10000 * pitch);
	}
	
	public virtual IEnumerator Calibrate(){
		CalibrateText.text = "Calibrating...\nHold in Neutral Position\n3";
		yield return new WaitForSeconds(1);
		CalibrateText.text = "Calibrating...\nHold in Neutral Position\n2";
		yield return new WaitForSeconds(1);
		CalibrateText.text = "Calibrating...\nHold in Neutral Position\n1";
		yield return new WaitForSeconds(1);
		startVertical = Input.acceleration.x;
		startFlag = true;
	}
}
