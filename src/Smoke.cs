/*
 * Turns particle emission on when the shared OnGround.triggered goes false and off when it goes
 * true, acting only on changes.
 */
using UnityEngine;
using System;

[Serializable]
public class Smoke : MonoBehaviour {
    /// <summary>
    /// Starts true, so nothing is emitted until the ground flag first reads false.
    /// </summary>
    private bool onGroundFlag = true;

	// Update is called once per frame
	public virtual void Update()
    {
        if (OnGround.triggered != onGroundFlag)
        {
            if (!OnGround.triggered)
            {
                particleEmitter.emit = true;
                onGroundFlag = false;
            }
            else
            {
                particleEmitter.emit = false;
                onGroundFlag = true;
            }
        }
	}
}
