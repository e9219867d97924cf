/*
 * Draws an altimeter at inspector-set x and y, with every coordinate scaled by retina: a 128-unit
 * face, a four-digit feet readout when altitude is not negative, and two needles rotated about the
 * face centre at x+64, y+64.
 */
using UnityEngine;


[System.Serializable]
[ExecuteInEditMode]
public class AltimeterGUI1 : MonoBehaviour {
	
	public Texture2D needleTexture;
	
	public Texture2D smallneedletexture;
	
	public Texture altimeter;
	
	public Transform target;
	
	public int x;
	
	public int y; 
	
	private float retina;
	
	private float size;
	
	public GUIStyle textSmall;
	
	public GUIStyle textBig;
	
	private GUIStyle textStyle;
	
	public virtual void  Start (){
		 // retina is 1.4 on screens wider than 500 pixels and 0.7 otherwise, so x of 10 places the
		 // face at 14 or 7 pixels.
		 if (Screen.width > 500){
		 	retina = 1.4f;
		 	textStyle = textBig;
		 } else {
		 	retina = 0.7f;
		 	textStyle = textSmall;
		 }
	}
	
	public virtual void  OnGUI (){
		// target must be assigned; this class has no null check.
		var altitude = target.position.y * 3.28084f;
		GUI.DrawTexture(new Rect(x *retina, y*retina , 128* retina, 128* retina), altimeter);
		if (altitude >= 0){
			GUI.Label (new Rect ((x+ 50) * retina, (y + 78) * retina, 36* retina, 30 * retina),  altitude.ToString("0000"), textStyle);
		}
		
	//	Rotate using matrix 
		var rot = GUI.matrix;
		
		var angle = altitude * 360 / 100;
		var pivot = new Vector2((x + 64) * retina , (y + 64) * retina);
		GUIUtility.RotateAroundPivot(angle,pivot);
		var rect = new Rect(x * retina ,y*retina ,128* retina,128 * retina);
		GUI.DrawTexture(rect , needleTexture, ScaleMode.ScaleToFit);
		
		
		GUI.matrix = rot;
		


		//	Rotate using matrix 
		var rot2 = GUI.matrix;
		
		// The short needle turns 36 degrees per 100 feet, one circle per 1000.
		var angle1 = altitude * 36 / 100;
		var pivot1 = new Vector2((x + 64) * retina , (y + 64) * retina);
		GUIUtility.RotateAroundPivot(angle1,pivot1);
		
		var rect1 = new Rect(x * retina ,y*retina ,128* retina,128 * retina);
		GUI.DrawTexture(rect1 , smallneedletexture, ScaleMode.ScaleToFit);
		GUI.matrix = rot2;
		
	}
	
}
