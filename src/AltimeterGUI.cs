/*
 * Draws an altimeter at the top left: a face 1.72 times wider than tall, a three-digit feet
 * readout when altitude is not negative, and two needles rotated about the square's centre, each
 * between saving and restoring GUI.matrix.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class AltimeterGUI : MonoBehaviour {
		
	
	public Texture2D needleTexture;
	
	
	public Texture2D smallneedletexture;
	
	public Texture altimeter;
	
	public Transform target;
	
	private int x;
	
	private int y; 
	
	private float retina;
	
	private float size;
	
	public GUIStyle textSmall;
	
	public GUIStyle textBig;
	
	private GUIStyle textStyle;
	
	public virtual void  Start (){
		 size = Screen.height / 3 - 20;
		 x = 10;
		 y= 10;
		 
		 
		 if (Screen.width > 500){
		 	textStyle = textBig;
		 }else{
		 	textStyle = textSmall;
		 }
	}
	
	public virtual void  OnGUI (){
		if (target != null){
			// Converts world y from metres to feet; y of 10 gives about 32.8.
			var altitude = target.position.y * 3.28084f;
			GUI.DrawTexture(new Rect(x , y , size * 1.72f, size), altimeter);
			if (altitude >= 0){
				GUI.Label (new Rect (x + size * 0.4f , y + size * 0.6f, 0.28f * size, 0.26f * size),  altitude.ToString("000"), textStyle);
			}
				
		//	Rotate using matrix 
			var rot = GUI.matrix;
			
			// The long needle turns a full circle per 100 feet, so 250 feet gives 900 degrees, the
			// same as 180.
			var angle = altitude * 360 / 100;
			var pivot = new Vector2(x + size / 2 , y + size / 2);
			GUIUtility.RotateAroundPivot(angle,pivot);
			
			var rect = new Rect(x,y,size,size);
			GUI.DrawTexture(rect , needleTexture, ScaleMode.ScaleToFit);
			
			GUI.matrix = rot;
			
			//	Rotate using matrix 
			var rot2 = GUI.matrix;
			
			// The short needle turns a tenth as fast, one circle per 1000 feet.
			var angle1 = altitude * 36 / 100;
			var pivot1 = new Vector2(x + size / 2 , y + size / 2);
			GUIUtility.RotateAroundPivot(angle1,pivot1);
			
			var rect1 = new Rect(x,y,size,size);
			GUI.DrawTexture(rect1 , smallneedletexture, ScaleMode.ScaleToFit);
			GUI.matrix = rot2;
			
		}
	}
	
}
