/*
 * Flies a rigidbody by device tilt: Update samples the accelerometer, and FixedUpdate pushes
 * forward by Global.throttle and steers by rewriting the angular velocity in local axes. On each
 * axis, tilt below 0.07 sets a zero target and damps that spin.
 */
using UnityEngine;
using System;

[Serializable]
public class testControls : MonoBehaviour {

	float inputHorizontal;
	float inputVertical;
	float kHorizontal;
	float kVertical;
	Vector3 localAngularVelocity;
	Rigidbody myRigidbody;
	Transform myTransform;
	
	public void Awake () {
		myRigidbody = rigidbody;
		myTransform = transform;
	}
	
	public void Start(){
		// Moving the centre of mass up 1.5 and back 2 local units changes how forces tip the body.
		myRigidbody.centerOfMass = new Vector3(0,1.5f,-2);
	}
	
	public void Update(){
		
		// Accelerometer x drives spin about local x and y drives spin about local z.
		inputVertical = Input.acceleration.x;
		inputHorizontal = Input.acceleration.y;
		
	}
	
	public void FixedUpdate () {
		//throttle
		myRigidbody.AddRelativeForce(new Vector3(0,0,50000) * Global.throttle * 0.01f);
		
		// Local axes let x and z be eased separately as pitch and roll spin.
		localAngularVelocity = myTransform.InverseTransformDirection(myRigidbody.angularVelocity);
		
		//horisontal rotating
		if (Mathf.Abs(inputHorizontal) >= 0.07f){
			// Sign restores the direction lost by squaring: input 0.3 gives 0.54, and 0.5 gives
			// 1.5, clamped to 1.
			kHorizontal = Mathf.Sign(inputHorizontal) * Mathf.Pow(inputHorizontal,2) * 6;
			kHorizontal = Mathf.Clamp(kHorizontal, -1f, 1f);
		}else{
			kHorizontal = 0;
			localAngularVelocity.z = Mathf.Lerp(localAngularVelocity.z, 0, Time.deltaTime * 10);
		}
		//vertical rotating
		if (Mathf.Abs(inputVertical) >= 0.07f){
			inputVertical = Mathf.Clamp(inputVertical, -.3f, .3f);
			kVertical = Mathf.Sign(inputVertical) * Mathf.Pow(inputVertical,2) * 4;
			kVertical = inputVertical;
		}else{
			kVertical = 0;
			localAngularVelocity.x = Mathf.Lerp(localAngularVelocity.x, 0, Time.deltaTime * 10);
		}
		// With deltaTime 0.02 the factor is 0.2, so z at 0 moves to 1 toward a target of 5.
		localAngularVelocity.x = Mathf.Lerp(localAngularVelocity.x, kVertical*2, Time.deltaTime * 10);
		localAngularVelocity.z = Mathf.Lerp(localAngularVelocity.z, kHorizontal*5, Time.deltaTime * 10);
		
		// Rigidbody.angularVelocity is in world space, so the local vector is converted back.
		myRigidbody.angularVelocity = myTransform.TransformDirection(localAngularVelocity);
	}
}
