/*
 * Sets the shared win flag when a collider tagged "Body" enters; nothing here clears it.
 */
using UnityEngine;
using System;

[Serializable]
public class WinGate : MonoBehaviour {

	public static bool win;

	public void OnTriggerEnter(Collider other){
		if (other.CompareTag("Body"))
			win = true;
	}
}
