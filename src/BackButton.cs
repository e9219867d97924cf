/*
 * Quits the application whenever Escape is pressed, checked each frame.
 */
using UnityEngine;

[System.Serializable]
public class BackButton : MonoBehaviour {
	
	public virtual void  Update (){

		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
	}
	
}
