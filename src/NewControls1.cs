/*
 * A simpler tilt controller. A three-second on-screen countdown records the neutral pitch reading,
 * then FixedUpdate applies roll and pitch as torques and sets velocity straight along the nose.
 * Speed builds with Global.throttle up to maxSpeed and bleeds in the air under half throttle.
 * Dropping below y 0 sets Global.crashFlag; a new touch then calls Restart.
 */
using UnityEngine;
using System.Collections;

public class NewControls1 : MonoBehaviour
{
	public GUIText CalibrateText;
	
	public float maxSpeed;
	bool startFlag;
	
	Vector3 localAngularVelocity;
	float speed;
	float inputHorizontal;
	float inputVertical;
	float startVertical;
	bool isInputVerticalX;
	float kVertical;
	float kHorizontal;
	
	public void  Start ()
	{
		Screen.sleepTimeout = 0;
		StartCoroutine(Calibrate());
	}
	
	public IEnumerator Calibrate()
	{
		CalibrateText.material.color = Color.black;
		CalibrateText.text = "Calibrating...\nHold in Neutral Position\n3";
		yield return new WaitForSeconds(1);
		CalibrateText.text = "Calibrating...\nHold in Neutral Position\n2";
		yield return new WaitForSeconds(1);
		CalibrateText.text = "Calibrating...\nHold in Neutral Position\n1";
		yield return new WaitForSeconds(1);
		CalibrateText.text = string.Empty;
		
		// The reading is taken after the countdown, while the device is held in the neutral pose.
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
	
	public void  Update ()
	{
		if (rigidbody.position.y < 0)
			Global.crashFlag = true;
		
		if (Global.crashFlag)	
			if (Input.touchCount > 0)
				for (int i = 0; i < Input.touchCount; i++)
					if (Input.GetTouch(i).phase == TouchPhase.Began)
						Restart();
	}
	
	public void  LateUpdate ()
	{
	}
	
	public void  FixedUpdate ()
	{
		if (startFlag && !Global.crashFlag)
		{	
			localAngularVelocity = transform.InverseTransformDirection(rigidbody.angularVelocity);
			inputHorizontal = Input.acceleration.y;
			
			// Inside the dead zone the roll rate eases toward zero instead of holding.
			if (Mathf.Abs(inputHorizontal) < 0.07f)
			{
				kHorizontal = 0;
				localAngularVelocity.z = Mathf.Lerp(localAngularVelocity.z, 0, Time.deltaTime * 10);
			}
			else
				kHorizontal = inputHorizontal;
			
			if (isInputVerticalX)
				inputVertical = Input.acceleration.x;
			else
				inputVertical = -Input.acceleration.z;
			
			inputVertical -= startVertical;
			// Pitch input is limited to ±0.2, so pitch torque stays between 0.7 and 2 once it
			// passes the dead zone.
			inputVertical = Mathf.Clamp(inputVertical, -0.2f, 0.2f);
			
			if (Mathf.Abs(inputVertical) < 0.07f)
			{
				kVertical = 0;
				localAngularVelocity.x = Mathf.Lerp(localAngularVelocity.x, 0, Time.deltaTime * 10);
			}
			else
				kVertical = inputVertical;

			rigidbody.angularVelocity = transform.TransformDirection(localAngularVelocity);				
			// Torques act as accelerations; full roll input reaches the full 20, while pitch tops
			// out at 2.
			rigidbody.AddRelativeTorque(Vector3.forward * kHorizontal * 20, ForceMode.Acceleration);
			rigidbody.AddRelativeTorque(Vector3.right * kVertical * 10, ForceMode.Acceleration);
			
			if (speed < maxSpeed)
				speed += 0.001f * Global.throttle;
			// In the air under 50 throttle, speed loses 0.1 per step, which outweighs the most it
			// can gain (0.049 at throttle 49).
			if (!(Global.throttle >= 50) && !OnGround.triggered)
				if (speed > 0)
					speed -= 0.1f;
			// Velocity is set outright each step, replacing any falling motion from gravity.
			rigidbody.velocity = transform.forward * speed;
		}
		else if (Global.crashFlag)
		{
			rigidbody.freezeRotation = true;
			rigidbody.velocity = new Vector3(0, -1, 0);
		}
	}
	
	/// <summary>
	/// The scene is not reloaded; the body is placed at (0, 1, 0) upright and at rest. startFlag
	/// stays true, so there is no recalibration.
	/// </summary>
	public void Restart()
	{
		speed = 0;
		rigidbody.velocity = new Vector3(0, 0, 0);
		rigidbody.position = new Vector3(0, 1, 0);
		rigidbody.rotation = Quaternion.identity;
		Global.crashFlag = false;
		startFlag = true;
		rigidbody.freezeRotation = false;
	}
}
