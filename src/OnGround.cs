/*
 * Keeps a static flag that is true while this trigger touches a collider tagged runway.
 */
using UnityEngine;

public class OnGround : MonoBehaviour
{
	static public bool triggered = true;
	
	public void  OnTriggerEnter ( Collider other  )
	{
		if (other.CompareTag("runway"))
			triggered = true;
	}
	
	public void  OnTriggerExit ( Collider other  )
	{
		if (other.CompareTag("runway"))
			triggered = false;
	}
}
