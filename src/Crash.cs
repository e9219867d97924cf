/*
 * Static triggered is true while this object's trigger overlaps a collider tagged runway, and
 * false after it leaves.
 */
using UnityEngine;

[System.Serializable]
public class Crash : MonoBehaviour {
	
	
	[System.NonSerialized]
	public static bool triggered;
	
	
	static Crash (){
		triggered = false;
	}
	
	public virtual void  OnTriggerEnter ( Collider other  ){

		if(other.CompareTag("runway")){
			triggered = true;
		}
	
	}
	
	public virtual void  OnTriggerExit ( Collider other  ){

		if(other.CompareTag("runway")){
			triggered = false;
		}
	
	}

}
