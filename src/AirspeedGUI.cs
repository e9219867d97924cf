/*
 * Draws a speed dial in the top-right corner: the dial face, then a needle rotated by the target
 * rigidbody's speed, then a top overlay drawn after the matrix is restored so it stays unrotated.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class AirspeedGUI : MonoBehaviour {	
	
	
	
	public Transform target;
	
	public Texture2D needleTexture;
	
	public Texture2D tacho_texture;
	
	public Texture2D tacho_top_texture;
	
	private int x;
	
	private int y;
	
	private float size;
	
	public virtual void  Start (){
		 size = Screen.height / 3 - 20;
		 x = (int)(Screen.width - size - 10);
		 y= 10;
	}
	
	public virtual void  OnGUI (){
		if (target != null){
			GUI.DrawTexture(new Rect(x , y , size , size), tacho_texture);
		//	Rotate using matrix
			var rot = GUI.matrix;
			// The angle is 55 plus five degrees per unit of speed, clamped to 55..310; speed 20
			// gives 155, and speed 60 would give 355 and clamps to 310.
			var angle = Mathf.Clamp(55 + target.rigidbody.velocity.magnitude * 5 ,55 ,310);
			var pivot = new Vector2(x + size / 2 , y + size / 2);
			GUIUtility.RotateAroundPivot(angle,pivot);
			
			var rect = new Rect(x,y,size,size);
			GUI.DrawTexture(rect , needleTexture, ScaleMode.ScaleToFit);
			
			
			
			GUI.matrix = rot;
			
			GUI.DrawTexture(new Rect(x , y , size , size), tacho_top_texture);
		}
	}	
	
}
