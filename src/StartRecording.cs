/*
 * Raises the static flag when any collider enters this object's trigger; Start clears it.
 */
using UnityEngine;
using System;

[Serializable]
public class StartRecording : MonoBehaviour
{
    public static bool flag = false;
    
    public virtual void Start()
    {
        flag = false;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        flag = true;
    }
}
