using UnityEngine;
using System;

[Serializable]
public class fps : MonoBehaviour {
    public float 				updateInterval = 0.5f;
	private float 				accum 	= 0.0f; // FPS accumulated over the interval
	private int 				frames 	= 0; 	// Frames drawn over the interval
	private float 				timeleft; 	// Left time for current interval
	
	public void Start(){
		if( !(guiText)){
			print ("FramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		timeleft = updateInterval;  
	}
	
	public void Update(){
		timeleft -= Time.deltaTime;
		// Sums instantaneous frame rates scaled by timeScale; the shown value is their average
		// over the interval, not frames divided by time.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		if( timeleft <= 0.0 ){

			// Shown with two decimals, then the interval restarts.
			guiText.text = (accum/frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
