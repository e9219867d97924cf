/*
 * Draws the main menu as a right-aligned column of five buttons, each one button-height below the
 * last, scaled in Start by the screen height over 640. Start also clears saved preferences once,
 * when no "version" key exists. The scene buttons write "game_type" where needed and call
 * asyncLoadLevel, which sets loadingFlag so that OnGUI covers the menu with a dim layer and a
 * spinner.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class MainMenu : MonoBehaviour {

	public GUIStyle continueGUIStyle, tournamentGUIStyle, instantPlayGUIStyle, scoreboardGUIStyle, aboutGUIStyle, textGUIStyle;

	private float buttonHeight=80, buttonWidth=400, buttonX, buttonY=120, textHeight=50;
	
	private bool loadingFlag = false;
	private float rotationAngle=0;
	public Texture spinnerTexture, dimmTexture;
	
	private string username;
	
	
	//Init
	public virtual void Start () {
    
        // A missing "version" key reads as 0, so all preferences are deleted once and version 1 is
        // written, and later launches keep their data.
        if (PlayerPrefs.GetInt("version", 0) == 0)
        {

            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("version", 1);

        }

        // This is empty when no login has stored a name.
        username = PlayerPrefs.GetString("username", System.String.Empty);

		float k=Screen.height/640.0f;
        textGUIStyle.font = Fonts.getFont((int)(28 * k));

		buttonHeight*=k; buttonWidth*=k;
		// The column sits against the right edge: on a 1280x720 screen k is 1.125, the width
		// becomes 450 and x becomes 830.
		buttonX = Screen.width-buttonWidth;
		buttonY*=k;
		textHeight*=k;
		
		
	}
	
	//GUI
	public virtual void OnGUI()
	{
		
		
		// The Continue button is drawn disabled, and enabled is reset so the buttons below it
		// respond.
		GUI.enabled = false;
		
		//Continue button
		if(GUI.Button(new Rect(buttonX, buttonY, buttonWidth, buttonHeight),System.String.Empty, continueGUIStyle))
		{
		
		}
		
		GUI.enabled = true;
		
		//Tournament button
		if(GUI.Button(new Rect(buttonX, buttonY + buttonHeight, buttonWidth, buttonHeight),System.String.Empty, tournamentGUIStyle))
		{
			PlayerPrefs.SetString("game_type", "tournament");
			StartCoroutine(asyncLoadLevel("TownChooser"));
		}
		
		GUI.enabled = true;
		
		//Instant play button
		if(GUI.Button(new Rect(buttonX, buttonY + 2*buttonHeight, buttonWidth, buttonHeight), System.String.Empty, instantPlayGUIStyle))
        {
            PlayerPrefs.SetString("game_type", "instant");
            string level = "Zadar";
            // A missing or zero "ZadarTutorial" flag sends the player to the "ZadarTutorial" scene
            // instead of "Zadar".
            if (PlayerPrefs.GetInt(level + "Tutorial", 0) == 0)
                level = level + "Tutorial";

			StartCoroutine(asyncLoadLevel(level));
		}
		
		//Scoreboard button
		if(GUI.Button(new Rect(buttonX, buttonY + 3*buttonHeight, buttonWidth , buttonHeight), System.String.Empty, scoreboardGUIStyle))
         {
			StartCoroutine(asyncLoadLevel("Scoreboard"));
        }
		
		//About button
		if(GUI.Button(new Rect(buttonX, buttonY + 4*buttonHeight, buttonWidth , buttonHeight), System.String.Empty, aboutGUIStyle))
		{
			// This opens an external page in the browser instead of loading a scene.
			Application.OpenURL("http://www.game-portal.example/about/");
		}
		
		if(loadingFlag)
		{
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), dimmTexture);
			Matrix4x4 savedMatrix = GUI.matrix; 
			Vector2 pivot = new Vector2(Screen.width/2,Screen.height/2);
			GUIUtility.RotateAroundPivot(rotationAngle, pivot );
			Rect rect = new Rect(Screen.width/2 - 38, Screen.height/2 - 38,76,76);
			GUI.DrawTexture(rect, spinnerTexture, ScaleMode.ScaleToFit);
			// The spinner turns one degree per OnGUI call, and the matrix is restored so the
			// rotation does not carry over.
			rotationAngle += 1;
			GUI.matrix = savedMatrix;
		}

		
	}
	
	//Coroutine
	public virtual IEnumerator asyncLoadLevel(string level)
	{
		loadingFlag = true;
		AsyncOperation async = Application.LoadLevelAsync(level);
		yield return async;
	}

	
}
