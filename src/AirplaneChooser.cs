/*
 * Awake activates one airplanes entry and stores it in static airplane: index 0 in the two named
 * tutorial scenes, else index 1, so the array needs two entries.
 */
using UnityEngine;

[System.Serializable]
public class AirplaneChooser : MonoBehaviour {
		
	public GameObject[] airplanes;
	
	[System.NonSerialized]
	public static GameObject airplane;
	
	public virtual void  Awake (){
		var plane = 1;
		if (Application.loadedLevelName == "ZadarTutorial_Save" || Application.loadedLevelName == "ZagrebTutorial_Save") {
			plane = 0;
		}
		airplanes[plane].active = true;
		airplanes[plane].SetActiveRecursively(true);
		
		airplane = airplanes[plane];
	}
	
}
