/*
 * Each physics step shows an estimated G value from local pitch and roll rates plus the height of
 * the up vector.
 */
using UnityEngine;

[System.Serializable]
public class DebugData : MonoBehaviour {
	
	public GUIText text;
	
	public virtual void  Start (){
	}
	
	public virtual void  FixedUpdate (){
		var localAngularVelocity = transform.InverseTransformDirection(rigidbody.angularVelocity);
		var gForce = -localAngularVelocity.x*7 + transform.up.y +Mathf.Abs(localAngularVelocity.z/2);
		text.text = "G " + gForce.ToString("0.00");
	}
	
}
