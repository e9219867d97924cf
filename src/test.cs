/*
 * Turns the object about its forward axis at 5 degrees per second and logs, every frame, the angle
 * between its starting right vector and its current one.
 */
using UnityEngine;
using System;

[Serializable]
public class test : MonoBehaviour {

	public Vector3 x;

	public void Start(){
	 x = transform.right;
	}

	public void Update(){
		transform.Rotate(Vector3.forward * Time.deltaTime*5);
		print(Vector3.Angle(x, transform.right) + " " + transform.right + " " + x);
	}
}
