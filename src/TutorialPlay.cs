/*
 * Replays recorded motion by blending between consecutive FileRead position and rotation samples
 * and publishing the current figure name. FixedUpdate advances frame and resets t.
 */
using UnityEngine;
using System;

[Serializable]
public class TutorialPlay : MonoBehaviour {

	public 	static int 		frame;
			     float 		t;
	public	static	string 	tutorialFigure;
	void Start(){
		frame = 0;
		t = 0;
	}
	void FixedUpdate(){
		UpdateFrame();
	}
	void Update(){
		if (frame<FileRead.position.Length-1){
			// Example: t 0.01 with fixedDeltaTime 0.02 places the object halfway between samples.
			transform.position 		= Vector3	.Lerp (FileRead.position 	[frame], FileRead.position 		[frame+1], t/Time	.fixedDeltaTime);
			transform.rotation 		= Quaternion.Lerp (FileRead.rotation 	[frame], FileRead.rotation 		[frame+1], t/Time	.fixedDeltaTime);
			tutorialFigure			=					FileRead.tutorialFigures[frame];
			t += Time.deltaTime;
		}else{
			frame = 0;
			t = 0;
		}
	}
	public  void UpdateFrame(){
		frame++;
		t = 0;
	}
}
