/*
 * Static state shared between scripts; Controls clears crashFlag on start and restart and sets it
 * when falling below y zero.
 */
using UnityEngine;

[System.Serializable]
public class Global : MonoBehaviour {
	
	[System.NonSerialized]
	public static bool crashFlag;
	[System.NonSerialized]
	public static float throttle;
	[System.NonSerialized]
	public static int yaw;
	
	[System.NonSerialized]
	public static bool explode;
	
	
}
