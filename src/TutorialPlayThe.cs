/*
 * Replays FileRead samples like TutorialPlay, but with a private frame counter and no figure name.
 * At the end of the data it restarts at frame 0 and sends "Read" to fileReader.
 */
using UnityEngine;
using System;

[Serializable]
public class TutorialPlayThe : MonoBehaviour {
	
	int 	frame;
	float 	t;
	public GameObject 	fileReader;
	
	void Start(){
	}
	void FixedUpdate(){
		UpdateFrame();
	}
	void Update(){
		if (frame<FileRead.position.Length-1){
			transform.position 		= Vector3	.Lerp (FileRead.position 	[frame], FileRead.position 		[frame+1], t/Time	.fixedDeltaTime);
			transform.rotation 		= Quaternion.Lerp (FileRead.rotation 	[frame], FileRead.rotation 		[frame+1], t/Time	.fixedDeltaTime);
			t += Time.deltaTime;
		}else{
			frame = 0;
			t = 0;
			fileReader.SendMessage("Read");
		}
	}
	public  void UpdateFrame(){
		frame++;
		t = 0;
	}
}
