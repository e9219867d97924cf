/*
 * Each LateUpdate places the camera 35 units along x and 5 above its target, aimed at it.
 */
using UnityEngine;
using System;

[Serializable]
public class SideCameraZadar : MonoBehaviour {
    public Transform target;

    public virtual void Start()
    {
	}
    public virtual void LateUpdate()
    {
        transform.position = new Vector3(target.position.x + 35, target.position.y + 5, target.position.z);
        transform.LookAt(target, Vector3.up);
    }
}
