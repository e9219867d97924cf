/*
 * Draws the tutorial's bottom bar, a toggle stored in PlayerPrefs under the current level's name,
 * a skip button and an icon for the figure that TutorialPlay publishes. All sizes are set for a
 * 960-pixel-wide screen and scaled once in Start. When skip is pressed, the level named without
 * "Tutorial" loads asynchronously, and a dimmed overlay with a rotating spinner is drawn until the
 * scene changes. A touch drag pushes TutorialPlay's shared frame counter ahead.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class TutorialGUI : MonoBehaviour {

	public GUIStyle 	toggleStyle;
	public GUIStyle		skipStyle;
	public Texture2D 	background;
			bool		toggle;
			bool		newToggle;

	private			float 	k;//scalable
	private 		float	figureSize = 80;

	private 		float	backgroundW = 960;
	private 		float	backgroundH = 79;

	private 		float 	toggleW = 435;
	private 		float 	toggleH = 57;

	private 		float 	skipW = 235;
	private 		float 	skipH = 57;

	public Texture[] 		figureTextures;

	private bool	loadingFlag 				= false;
	private float 	rotationAngle;
	public Texture 	spinnerTexture;
	public Texture 	dimmTexture;
	void Start(){
		// The toggle is saved as 1 or 0; a missing key reads as 0, so the toggle starts off.
		toggle 		= PlayerPrefs.GetInt(Application.loadedLevelName, 0) == 1;
		newToggle 	= toggle;

		// Example: on a 1280-wide screen k is about 1.333, so backgroundH 79 becomes about 105
		// pixels; every field below holds screen pixels after this runs.
		k = Screen.width / 960f;//960 - size on which all is based, k - scale

		figureSize	*= k;
		backgroundH *= k;
		backgroundW *= k;
		toggleH 	*= k;
		toggleW 	*= k;
		skipH 		*= k;
		skipW 		*= k;
	}
	void OnGUI() {
		GUI.DrawTexture(new Rect(0, Screen.height-backgroundH, Screen.width, backgroundH), background);
		// Comparing the returned value with toggle below means PlayerPrefs is written only when
		// the user actually flips it.
		newToggle = GUI.Toggle(new Rect(	0, 
										Screen.height-10*k-toggleH,//k
										toggleW, 
										toggleH), toggle, "", toggleStyle);
		if (newToggle != toggle){
			toggle = newToggle;
			PlayerPrefs.SetInt(Application.loadedLevelName, (!toggle)?0:1);
		}
		// Example: in "Level2Tutorial" skip loads "Level2"; Replace removes every occurrence of
		// "Tutorial".
		if (GUI.Button(new Rect(Screen.width-skipW, Screen.height-skipH - 10 * k, skipW, skipH), "", skipStyle))
			StartCoroutine(asyncLoadLevel(Application.loadedLevelName.Replace("Tutorial", "")));
		// Figure names with no case, such as START or NOTHING, draw no icon; ROLL_L and ROLL_R
		// share texture 8.
		switch (TutorialPlay.tutorialFigure){
		case "YELLOW_GATE":
			GUI.DrawTexture(new Rect((Screen.width-figureSize)/2, 10*k, figureSize, figureSize), figureTextures[0]);
			break;
		case "RED_GATE":
			GUI.DrawTexture(new Rect((Screen.width-figureSize)/2, 10*k, figureSize, figureSize), figureTextures[1]);
			break;
		case "HALF_CUBAN_8":
			GUI.DrawTexture(new Rect((Screen.width-figureSize)/2, 10*k, figureSize, figureSize), figureTextures[2]);
			break;
		case "CUBAN_8":
			GUI.DrawTexture(new Rect((Screen.width-figureSize)/2, 10*k, figureSize, figureSize), figureTextures[3]);
			break;
		case "HUMMERHEAD":
			GUI.DrawTexture(new Rect((Screen.width-figureSize)/2, 10*k, figureSize, figureSize), figureTextures[4]);
			break;
		case "HUMPTY_DUMPTY":
			GUI.DrawTexture(new Rect((Screen.width-figureSize)/2, 10*k, figureSize, figureSize), figureTextures[5]);
			break;
		case "IMMELMAN":
			GUI.DrawTexture(new Rect((Screen.width-figureSize)/2, 10*k, figureSize, figureSize), figureTextures[6]);
			break;
		case "LOOP":
			GUI.DrawTexture(new Rect((Screen.width-figureSize)/2, 10*k, figureSize, figureSize), figureTextures[7]);
			break;
		case "ROLL_L":
			GUI.DrawTexture(new Rect((Screen.width-figureSize)/2, 10*k, figureSize, figureSize), figureTextures[8]);
			break;
		case "ROLL_R":
			GUI.DrawTexture(new Rect((Screen.width-figureSize)/2, 10*k, figureSize, figureSize), figureTextures[8]);
			break;
		case "FINISH":
			GUI.DrawTexture(new Rect((Screen.width-figureSize)/2, 10*k, figureSize, figureSize), figureTextures[9]);
			break;
		case "P_LOOP":
			GUI.DrawTexture(new Rect((Screen.width-figureSize)/2, 10*k, figureSize, figureSize), figureTextures[10]);
			break;
		}
		if (loadingFlag) {
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), dimmTexture, ScaleMode.StretchToFill);
			// Restoring the saved matrix afterwards keeps the rotation from tilting any later GUI
			// drawing.
			Matrix4x4 savedMatrix = GUI.matrix;
			Vector2 pivot = new Vector2(Screen.width/2, Screen.height/2);
			GUIUtility.RotateAroundPivot(rotationAngle, pivot);
			// The 76-pixel spinner is centred by offsetting half its size, 38, and is not scaled
			// by k.
			Rect spinnerRect = new Rect(Screen.width/2-38,Screen.height/2-38,76,76);
			GUI.DrawTexture(spinnerRect, spinnerTexture, ScaleMode.ScaleToFit);
			// The angle grows one degree per OnGUI call, and OnGUI can run several times per
			// frame.
			rotationAngle++;
			GUI.matrix = savedMatrix;
		}
		
	}
	void Update(){
			// Each frame a touch moves, playback jumps 10 samples ahead.
			if (Input.touchCount>0)
				if (Input.GetTouch(0).phase == TouchPhase.Moved)
					TutorialPlay.frame+=10;
	}
	public IEnumerator asyncLoadLevel(string level) {
		// Nothing in this class clears the flag, so the overlay stays up for the rest of the
		// scene.
		loadingFlag = true;
		AsyncOperation async = Application.LoadLevelAsync(level);
		yield return async;
	}
}
