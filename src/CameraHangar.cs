/*
 * Every frame, turns the main camera to look at target.
 */
using UnityEngine;

[System.Serializable]
public class CameraHangar : MonoBehaviour {
	
	public Transform target;
	
	public virtual void  Update (){
		Camera.main.transform.LookAt(target);
	}
	
}
