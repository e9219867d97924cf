/*
 * Flies the airplane by tilt and touch: Start clears the crash flag and runs a three-second
 * countdown that records the neutral tilt, FixedUpdate then turns tilt into torque and touches
 * into speed, and LateUpdate sets velocity along the heading. Falling below y zero sets
 * Global.crashFlag, after which the plane sinks at one unit per second with rotation frozen until
 * a touch calls Restart.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Controls : MonoBehaviour {
	
	
	public float maxSpeed;
	
	public float maxHorizontalAngle;
	
	public float maxVerticalAngle;
	
	public Vector3 localAngularVelocity;
	
	[System.NonSerialized]
	public static float speed;
	
	private float horizontalAngle;
	
	private float verticalAngle;
	
	public float rollAngle;
	
	public float inputVertical;
	
	public GUIText CalibrateText;
	
	private float startVertical;
	
	private bool startFlag;
	
	[System.NonSerialized]
	public static bool inAirFlag;
	
	public virtual void  Start (){
		maxSpeed = 80;
		maxHorizontalAngle = 3;
		maxVerticalAngle = 3;
		Global.crashFlag = false;
		StartCoroutine(Calibrate());
	}
	
	public virtual void  Update (){
		if(!Global.crashFlag)
			localAngularVelocity = transform.InverseTransformDirection(rigidbody.angularVelocity);
		if(Global.crashFlag && Input.touchCount > 0){
			for(var i = 0; i< Input.touchCount; i=i+1){
				if(Input.GetTouch(i).phase == TouchPhase.Began)
					Restart();
			}
		}
	}
	
	public virtual void  LateUpdate (){
// Enforce constant velocity in the airplane's heading
		if(!Global.crashFlag)
			rigidbody.velocity = transform.forward * speed;
		else{
			rigidbody.freezeRotation = true;
			rigidbody.velocity = new Vector3(0,-1,0);
		}
	}
	
	public virtual void  FixedUpdate (){
		if(startFlag && !Global.crashFlag){
			inputVertical = Input.acceleration.x;
			var inputHorizontal = -Input.acceleration.y;
			float throttle = 0;
			// Tilt is taken relative to the calibrated neutral, then clamped to -1..1; neutral 0.3
			// and reading 0.5 give 0.2.
			inputVertical = inputVertical-startVertical;
			inputVertical  = Mathf.Clamp(inputVertical,-1,1);
			
			if(Input.touchCount > 0){
				for(var i = 0; i< Input.touchCount; i=i+1){
					// Later touches override earlier ones, and a touch exactly on the centre line
					// changes nothing.
					if(Input.GetTouch(i).position.x < (Screen.width/2)){
						throttle = -1;
					}
					if(Input.GetTouch(i).position.x > (Screen.width/2)){
						throttle = 1;
					}
				}
			}

			// Each step adds 0.2 while below maxSpeed or removes 0.2 while above 0, so from 0 it
			// takes 400 steps to reach 80.
			if(speed <maxSpeed && throttle == 1 || speed > 0 && throttle == -1)
				speed = speed + (throttle*0.2f);
			
//rudder aka drag			
			if(inputHorizontal<-0.1f)
				rigidbody.AddRelativeTorque(Vector3.back * 2000 * inputHorizontal);//drag right
			else if(inputHorizontal>0.1f)		
				rigidbody.AddRelativeTorque(Vector3.back * 2000 * inputHorizontal);//drag left

//elevator aka pitch/nose up down
			if(Mathf.Abs(inputVertical)>0.1f)
				rigidbody.AddRelativeTorque(Vector3.right * 3000 * inputVertical);

		}
		
		if(rigidbody.position.y<0)
			Global.crashFlag = true;
	}
	
	public virtual IEnumerator  Calibrate (){
		CalibrateText.material.color = Color.black;
		CalibrateText.text = "Calibrating...\nHold in Neutral Position\n3";
		yield return new WaitForSeconds(1);
		CalibrateText.text = "Calibrating...\nHold in Neutral Position\n2";
		yield return new WaitForSeconds(1);
		CalibrateText.text = "Calibrating...\nHold in Neutral Position\n1";
		yield return new WaitForSeconds(1);
		CalibrateText.text = "";
		startVertical = Input.acceleration.x;
		startFlag = true;
	}
	
	public virtual void  Restart (){
		speed = 0;
		rigidbody.velocity = new Vector3(0,0,0);
		// Restart puts the plane level at (0,1,0) and stopped, and re-enables control without
		// recalibrating.
		rigidbody.position = new Vector3(0,1,0);
		rigidbody.rotation = Quaternion.identity;
		Global.crashFlag = false;
		startFlag = true;
		rigidbody.freezeRotation = false;
	}
	
}
