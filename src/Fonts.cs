using UnityEngine;

[System.Serializable]
public class Fonts : MonoBehaviour {
	public Fonts (){
	}
	
	public static Font getFont ( int fontSize  ){
		Font font;
	
		// Only even-size fonts are loaded; for example, 13 loads gunplay12. Resources.Load gives
		// null if that name does not exist.
		if(fontSize%2 == 1)
			fontSize--;
		font = Resources.Load("gunplay" + fontSize.ToString()) as Font;
	
		return font;
	}
	
}
