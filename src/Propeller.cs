/*
 * Spins about local up at a rate easing toward Global.throttle, fast at full throttle and slowly
 * otherwise.
 */
using UnityEngine;

public class Propeller : MonoBehaviour
{
	float speed;
	
	public void  Update ()
	{
		if (Global.throttle == 100)
			speed = Mathf.Lerp(speed, Global.throttle, Time.deltaTime);
		else	
			speed = Mathf.Lerp(speed, Global.throttle, Time.deltaTime * 0.1f);
		transform.Rotate(Vector3.up, speed * Time.deltaTime * 10);
	}
}
