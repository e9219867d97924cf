/*
 * A tilt controller with an on-screen calibration countdown and the same roll, pitch and yaw
 * shaping as the runway-aware controller. Speed caps are fixed: 40 for runway acceleration and 45
 * or more in the air. Dropping to 12 or below in the air sets the static stallFlag. From then on
 * the stall branch replaces all control: it pulls the plane down and pitches the nose over. A
 * touch after a crash reloads scene 0.
 */
using UnityEngine;
using System.Collections;

public class NewControls2 : MonoBehaviour
{
	public GUIText CalibrateText;
	
	public float maxSpeed;
	float speed;
	float cruiseSpeed;
	float stallSpeed;
	float torque;
	public static bool stallFlag;
	
	public GameObject explosion;
	bool startFlag;
	
	Vector3 localAngularVelocity;
	float inputHorizontal;
	float inputVertical;
	float startVertical;
	bool isInputVerticalX;
	float kVertical;
	float kHorizontal;
	
	public void  Start ()
	{
		rigidbody.centerOfMass = new Vector3(0, 1.5f, -2);
		cruiseSpeed = maxSpeed * 0.77f;
		// With maxSpeed 48, stallSpeed is 12.
		stallSpeed = maxSpeed * 0.25f;
		Screen.sleepTimeout = 0;
		StartCoroutine(Calibrate());
	}
	
	public IEnumerator Calibrate()
	{
		CalibrateText.material.color = Color.white;
		CalibrateText.text = "Calibrating...\nHold in Neutral Position\n3";
		yield return new WaitForSeconds(1);
		CalibrateText.text = "Calibrating...\nHold in Neutral Position\n2";
		yield return new WaitForSeconds(1);
		CalibrateText.text = "Calibrating...\nHold in Neutral Position\n1";
		yield return new WaitForSeconds(1);
		CalibrateText.text = string.Empty;
		
		float startVerticalX = Input.acceleration.x;
		float startVerticalZ = Input.acceleration.z;
		if (Mathf.Abs(startVerticalX) < Mathf.Abs(startVerticalZ))
		{	
			startVertical = startVerticalX;
			isInputVerticalX = true;
		}
		else
		{
			startVertical = -startVerticalZ;
			isInputVerticalX = false;
		}
		startFlag = true;
	}
	
	public void Update ()
	{
		if (rigidbody.position.y < 0)
			Global.crashFlag = true;
		else if (Crash.triggered)
			Global.crashFlag = true;
			
		if (Global.crashFlag)	
			if (Input.touchCount > 0)
				for (int i = 0; i < Input.touchCount; i++)
					if (Input.GetTouch(i).phase == TouchPhase.Began)
						Restart();

	}

	public void  FixedUpdate ()
	{
		// stallFlag is cleared only by Restart, so after a stall tilt control does not return in
		// this scene.
		if (startFlag && !Global.crashFlag && !stallFlag)
		{	
			localAngularVelocity = transform.InverseTransformDirection(rigidbody.angularVelocity);
			inputHorizontal = Input.acceleration.y;
			
			if (Mathf.Abs(inputHorizontal) < 0.07f)
			{
				kHorizontal = 0;
				localAngularVelocity.z = Mathf.Lerp(localAngularVelocity.z, 0, Time.deltaTime * 10);
			}
			else
			{
				kHorizontal = Mathf.Sign(inputHorizontal) * Mathf.Pow(inputHorizontal, 2) * 6;
				kHorizontal = Mathf.Clamp(kHorizontal, -1, 1);
			}
			
			if (isInputVerticalX)
				inputVertical = Input.acceleration.x;
			else
				inputVertical = -Input.acceleration.z;
			
			inputVertical -= startVertical;
			inputVertical = Mathf.Clamp(inputVertical, -0.3f, 0.3f);
			// The clamp at ±0.3 caps the shaped value at 0.36. The dead zone applies after
			// shaping, so the raw tilt must pass about 0.13.
			inputVertical = Mathf.Sign(inputVertical) * Mathf.Pow(inputVertical, 2) * 4;
			
			if (Mathf.Abs(inputVertical) < 0.07f)
			{
				kVertical = 0;
				localAngularVelocity.x = Mathf.Lerp(localAngularVelocity.x, 0, Time.deltaTime * 10);
			}
			else
				kVertical = inputVertical;
			
			if (OnGround.triggered)
			{
				if (kVertical < 0 && speed > 0)
					speed -= 0.001f * (100 - Global.throttle);
				if (speed < 40)
					speed += 0.001f * Global.throttle;
				
				if (speed < 30 || Global.throttle < 20)
				{
					kVertical = 0;
					kHorizontal = 0;
				}
				
				kVertical = Mathf.Clamp(kVertical, -0.1f, 0.05f);
				localAngularVelocity.y = Mathf.Lerp(localAngularVelocity.y, Global.yaw * speed * 0.01f, Time.deltaTime * 10);
			}
			else
				localAngularVelocity.y = Mathf.Lerp(localAngularVelocity.y, Global.yaw * speed * 0.002f, Time.deltaTime * 10);
			
			localAngularVelocity.x = Mathf.Lerp(localAngularVelocity.x, kVertical * 2, Time.deltaTime * 10);
			localAngularVelocity.z = Mathf.Lerp(localAngularVelocity.z, kHorizontal * 5, Time.deltaTime * 10);
			
			rigidbody.angularVelocity = transform.TransformDirection(localAngularVelocity);
			
			if (Mathf.Abs(kHorizontal) < 0.1f && kVertical == 0)
			{
				var rollAngle = transform.rotation.eulerAngles.z;
				var yawAngleOffset = -(Mathf.Sin(Mathf.Deg2Rad * rollAngle) * 0.4f);
				var yawAngle = Mathf.Lerp(rigidbody.angularVelocity.y, rigidbody.angularVelocity.y + yawAngleOffset, Time.deltaTime * 10);
				var angularVelocity = rigidbody.angularVelocity;
				angularVelocity.y = yawAngle;
				rigidbody.angularVelocity = angularVelocity;
			}
			
			if (!(OnGround.triggered))
			{
				var angle = transform.eulerAngles.x;
				var sinAngle = Mathf.Sin(angle * Mathf.Deg2Rad);
				// maxSpeed is overwritten in flight, so cruiseSpeed and stallSpeed keep the values
				// computed from the inspector setting.
				if (sinAngle > 0.2f)
					maxSpeed = 45 + 15 * sinAngle;
				 else 
					maxSpeed = 45;
				if (speed < (maxSpeed * Global.throttle * 0.01f))
				{
					if (speed < 45)
						speed += 0.001f * Global.throttle;
					else
						speed += 0.001f * Global.throttle * sinAngle;
				}
				else
					if (speed > 0)
						speed -= 0.0005f * (100 - Global.throttle);
				// Climbing bleeds speed in proportion to the climb, with speed counted as 20 to
				// 50; diving adds nothing here.
				speed += 0.001f * Mathf.Clamp(sinAngle, -1, 0) * 10 * Mathf.Clamp(speed, 20, 50) * ((200 - Global.throttle) / 100);
			}
			
			// The condition reduces to being on the runway or above 12. Otherwise velocity is left
			// to physics.
			if (OnGround.triggered || (!OnGround.triggered && speed > 12))
				rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, transform.forward * speed, Time.deltaTime * 10);
				
			// The stall branch takes over from the next step on.
			if (speed < 12 && !OnGround.triggered)
				stallFlag = true;
		}
		else if (Global.crashFlag)
		{
			if (Crash.triggered)
			{
				Instantiate (explosion, transform.position, Quaternion.identity);
				var renderers = GetComponentsInChildren(typeof(Renderer));
				foreach(Renderer r in renderers)
				    r.enabled = false;		
				Crash.triggered = false;
			}
			else
			{
				rigidbody.freezeRotation = true;
				rigidbody.velocity = new Vector3(0, -1, 0);
			}
		}
		else if (stallFlag && !Global.crashFlag)
		{
			rigidbody.AddForce(Vector3.down * 9, ForceMode.Acceleration);
			// The nose is torqued down until the x angle lies in (70, 90]. From then on rotation
			// is damped toward zero.
			if (!(transform.eulerAngles.x > 70 && transform.eulerAngles.x <= 90))
			{
				rigidbody.AddRelativeTorque(Vector3.right * 0.3f, ForceMode.Acceleration);
			}
			else
			{
				rigidbody.angularVelocity = Vector3.Lerp(rigidbody.angularVelocity, new Vector3(0, 0, 0), Time.deltaTime * 3);
			}
		}
	}
	
	/// <summary>
	/// The static flags are reset before scene 0 loads, because they persist across the load.
	/// </summary>
	public void Restart()
	{
		Global.crashFlag = false;
		stallFlag = false;
		OnGround.triggered = true;
		startFlag = true;
		Application.LoadLevel(0);
	}
}
