/*
 * Each LateUpdate places the camera 35 units along z and 5 above its target, aimed at it.
 */
using UnityEngine;
using System;

[Serializable]
public class SideCameraZagreb : MonoBehaviour {
    public Transform target;

    public virtual void Start()
    {
	}
    
    public virtual void LateUpdate()
    {
	    transform.position = new Vector3 (target.position.x, target.position.y + 5, target.position.z + 35);
	    transform.LookAt(target, Vector3.up);
	}
}
