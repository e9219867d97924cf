/*
 * Flies a Rigidbody aircraft from device tilt. Calibrate records a neutral pitch reading. Each
 * FixedUpdate then turns tilt into roll and pitch rates, Global.yaw into a yaw rate, and
 * Global.throttle into a forward speed. The static flags OnGround.triggered, Global.crashFlag and
 * Track.finishFlag choose between runway handling, airborne speed rules and the crash branch;
 * Update raises the crash flag. Dropping under stallSpeed in the air starts a timed stall that
 * pushes the body down.
 */
using UnityEngine;

public class NewControls : MonoBehaviour
{
	public float constMaxSpeed;
	public float maxSpeed;
	float speed;
	float cruiseSpeed;
	float stallSpeed;
	float torque;
	
	public GameObject explosion;
	bool startFlag;
	
	Vector3 localAngularVelocity;
	float inputHorizontal;
	float inputVertical;
	float startVertical;
	bool isInputVerticalX;
	float kVertical;
	float kHorizontal;
	
	/// <summary>
	/// stallFlag is a one-step request: FixedUpdate turns it into stallingFlag and records the
	/// start time, so a new stall cannot begin while stallingFlag is set.
	/// </summary>
	public static bool stallFlag;
	public static bool stallingFlag;
	public int stallingStartTime;
	
	public void  Start ()
	{
		Global.crashFlag = false;
		stallFlag = false;
		OnGround.triggered = true;
		rigidbody.centerOfMass = new Vector3(0, 1.5f, -2);
		maxSpeed = constMaxSpeed;
		// cruiseSpeed caps acceleration on the runway; a constMaxSpeed of 50 gives 38.5.
		cruiseSpeed = maxSpeed * 0.77f;
		stallSpeed = 12;
		Calibrate();
	}
	
	Vector3 velocitySmoothDamp = Vector3.zero;
	
	public void Calibrate()
	{
		float startVerticalX = Input.acceleration.x;
		float startVerticalZ = Input.acceleration.z;
		// The axis with the smaller reading becomes the pitch input. FixedUpdate reads the same
		// axis with the same sign, so the calibration pose later reads as 0.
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
		// FixedUpdate applies no control until this is set.
		startFlag = true;
	}
	
	public void Update ()
	{
		if (rigidbody.position.y < 0)
			Global.crashFlag = true;
		else if (Crash.triggered)
			Global.crashFlag = true;
	}
	
	public void  FixedUpdate ()
	{
		if (startFlag && !Global.crashFlag && !Track.finishFlag)
		{	
			localAngularVelocity = transform.InverseTransformDirection(rigidbody.angularVelocity);
			inputHorizontal = Input.acceleration.y;
			// There is a dead zone of 0.07. Past it the response is a signed square times 6, so a
			// tilt of 0.2 gives 0.24, and about 0.41 or more saturates at 1.
			if (Mathf.Abs(inputHorizontal) < 0.07f)
				kHorizontal = 0;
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
			if (Mathf.Abs(inputVertical) < 0.07f)
				kVertical = 0;
			else
			{
				kVertical = Mathf.Sign(inputVertical) * Mathf.Pow(inputVertical, 2) * 5;
				// The squared response is clamped too; tilts of about 0.28 or more give 0.4.
				kVertical = Mathf.Clamp(kVertical, -0.4f, 0.4f);
			}
			
			if (OnGround.triggered)
			{
				if (kVertical < 0 && speed > 0)
					speed -= 0.001f * (100 - Global.throttle);
				if (Global.throttle == 0)
					speed = Mathf.Lerp(speed, 0, 0.005f);
				if (speed < cruiseSpeed)
					speed += 0.001f * Global.throttle;
				
				// On the runway, below speed 30 or under 20 throttle, tilt is ignored, so the
				// plane neither lifts nor rolls.
				if (speed < 30 || Global.throttle < 20)
				{
					kVertical = 0;
					kHorizontal = 0;
				}
				
				kVertical = Mathf.Clamp(kVertical, -0.1f, 0.05f);
				// Yaw scales with speed and is five times stronger on the ground than in the air
				// (0.01 against 0.002).
				localAngularVelocity.y = Mathf.Lerp(localAngularVelocity.y, Global.yaw * speed * 0.01f, Time.deltaTime * 10);
			}
			else
				localAngularVelocity.y = Mathf.Lerp(localAngularVelocity.y, Global.yaw * speed * 0.002f, Time.deltaTime * 10);
			
			localAngularVelocity.x = Mathf.Lerp(localAngularVelocity.x, kVertical * 2, Time.deltaTime * 10);
			localAngularVelocity.z = Mathf.Lerp(localAngularVelocity.z, kHorizontal * 5, Time.deltaTime * 10);
			
			rigidbody.angularVelocity = transform.TransformDirection(localAngularVelocity);
			
			// With the controls near neutral, bank feeds into yaw. A 30 degree roll adds an offset
			// of -0.2, and 330 degrees adds +0.2.
			if (Mathf.Abs(kHorizontal) < 0.1f && kVertical == 0)
			{
				var rollAngle = transform.rotation.eulerAngles.z;
				var yawAngleOffset = -(Mathf.Sin(Mathf.Deg2Rad * rollAngle) * 0.4f);
				var yawAngle = Mathf.Lerp(rigidbody.angularVelocity.y, rigidbody.angularVelocity.y + yawAngleOffset, Time.deltaTime * 10);
				
				var angularVelocity = rigidbody.angularVelocity;
				angularVelocity.y = yawAngle;
				rigidbody.angularVelocity = angularVelocity;
			}
			
			if (!OnGround.triggered)
			{
				var angle = transform.eulerAngles.x;
				var sinAngle = Mathf.Sin(angle * Mathf.Deg2Rad);
				// A positive sine of the x angle means the nose points down; past 0.2 (about 11.5
				// degrees) maxSpeed rises by up to 15.
				if (sinAngle > 0.2f)
					maxSpeed = constMaxSpeed + 15 * sinAngle;
				 else 
					maxSpeed = constMaxSpeed;
				
				// The target is maxSpeed scaled by throttle percent. With maxSpeed 50 and throttle
				// 60 the target is 30: below it speed gains 0.06 per step, and above it speed
				// loses 0.02.
				if (speed < (maxSpeed * Global.throttle * 0.01f))
				{
					if (speed < maxSpeed)
						speed += 0.001f * Global.throttle;
					else
						speed += 0.001f * Global.throttle * sinAngle;
				}
				else
					if (speed > 0)
						speed -= 0.0005f * (100 - Global.throttle);
				// Only climbing (negative sine) affects speed here; it bleeds speed in proportion
				// to the climb, with speed counted as 20 to 50.
				if (speed > 0)
					speed += 0.001f * Mathf.Clamp(sinAngle, -1, 0) * 10 * Mathf.Clamp(speed, 20, 50) * ((200 - Global.throttle) / 100);
			}

			// velocitySmoothDamp holds the damping state between steps, so it must stay a field.
			rigidbody.velocity = Vector3.SmoothDamp(rigidbody.velocity, transform.forward * speed, ref velocitySmoothDamp, Time.deltaTime * 10);
			
			// On the runway below 25, vertical velocity is dropped so the plane stays down.
			if (OnGround.triggered	&& speed < 25)
			{
				var groundVelocity = rigidbody.velocity;
				groundVelocity.y = 0;
				rigidbody.velocity = groundVelocity;
			}
				
			if (speed < stallSpeed && !OnGround.triggered && !stallingFlag)
				stallFlag = true;
			
			if (stallFlag)
			{
				stallingFlag = true;
				stallFlag = false;
				// The start time is truncated to whole seconds. A stall starting at 10.7 is stored
				// as 10 and ends at 13, lasting 2.3 seconds.
				stallingStartTime = (int) Time.time;
			}
			else if (stallingFlag)
			{				
				if ((Time.time - stallingStartTime) < 3)
				{
					rigidbody.AddRelativeTorque(Vector3.forward * Time.deltaTime * 0.0001f);
					// The push at a point one unit ahead pitches the nose down. At speed 8 it is 4
					// at the nose and 16 overall; above stallSpeed the overall force turns upward.
					rigidbody.AddForceAtPosition(Vector3.down * Mathf.Abs(stallSpeed - speed), transform.position + transform.forward, ForceMode.Acceleration);
					rigidbody.AddForce(Vector3.down * (stallSpeed - speed) * 4, ForceMode.Acceleration);
				}
				else
				{
					stallingFlag = false;
				}
			}
		}
		else if (Global.crashFlag)
		{
			// The explosion spawns once, because Crash.triggered is cleared. Later steps freeze
			// rotation and sink the plane at 1 unit per second.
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
	}
	
	public void Stalling()
	{
	}
	
	public void Restart()
	{
		// Static fields survive a scene reload, so they are reset before the current level loads
		// again; the time scale is also restored to 1.
		Global.crashFlag = false;
		stallFlag = false;
		stallingFlag = false;
		OnGround.triggered = true;
		startFlag = false;
		Track.finishFlag = false;
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevelName);
	}
}
