/*
 * Loads the Resources font gunplay plus size, rounding odd sizes down, so 13 loads gunplay12.
 */
using UnityEngine;

[System.Serializable]
public class Fonts : MonoBehaviour {
	public static Font getFont ( int fontSize  ){
		if(fontSize%2 == 1)
			fontSize--;
		return Resources.Load("gunplay" + fontSize.ToString()) as Font;
	}
	
}
