/*
 * Awake builds a shared static GUIStyle with white, centred text using the first font in fonts.
 */
using UnityEngine;

[System.Serializable]
public class CustomFont : MonoBehaviour {
	
	public Font[] fonts;
	
	[System.NonSerialized]
	public static GUIStyle fontGS;
	
	public virtual void  Awake (){
		fontGS = new GUIStyle();
		fontGS.alignment = TextAnchor.MiddleCenter;
		fontGS.font = fonts[0];
		fontGS.normal.textColor = new Color (1,1,1);
	}
	
}
