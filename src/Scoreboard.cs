/*
 * Fetches a top-ten results table from a server when the scene starts and draws it over a
 * background texture on every OnGUI call. Start scales the layout, allocates four parallel
 * ten-slot arrays and waits on the download. It then parses each tab-separated line into position,
 * name, formatted time and optional type, and OnGUI reads the same slots by row index. A spinner
 * overlay shows while loadingFlag is set, during the download or a scene change.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

[System.Serializable]
[ExecuteInEditMode]
public class Scoreboard : MonoBehaviour
{
	//styles
	public GUIStyle bigText;
	public GUIStyle back;
	public GUIStyle register;
	public GUIStyle web;
	
	//vars
	public Texture2D scoreboard;
	private float buttonWidth = 235;
	private float buttonHeight = 56;
	private float middleButton = 260;
	private float bottomOffset = 505;
	private float topOffset = 70;
	private float k;
	private string username;
	private string scoreboard_url;
	private bool loadingFlag = false;
	private float rotationAngle = 0f;
	public Texture spinnerTexture;
	public Texture dimmTexture;
	private String scoreboardText;
	private String[] names;
	private String[] scores;
	private String[] positions;
	private String[] types;
	
	// Use this for initialization
	public virtual IEnumerator Start ()
	{
		k = Screen.height/640f;
		bigText.font = Fonts.getFont((int)(26*k));
		
		buttonHeight*=k;
		buttonWidth*=k;
		middleButton*=k;
		bottomOffset*=k;
		topOffset*=k;
		
		scoreboard_url="http://www.game-server.example/game/scoreboard.php";
		WWWForm form = new WWWForm ();
		form.AddField ("name", "value");
  		Hashtable headers = form.headers;
  		byte[] rawData = form.data;
  		headers["Authorization"] = "Basic " +  Convert.ToBase64String (Encoding.ASCII.GetBytes ("API_USER:API_PASSWORD"));
		// The arrays exist before the first yield, so OnGUI can index all ten slots while the
		// download is pending. Slots never filled stay null.
		names = new String[10];
		scores = new String[10];
		positions = new String[10];
		types = new String[10];
		WWW download=new WWW (scoreboard_url, rawData, headers);
		loadingFlag = true;
		yield return download;
		loadingFlag=false;
		if (!String.IsNullOrEmpty (download.error)) {
			Debug.Log ("Error downloading: " + download.error);
			// On a network error the message goes into the first name slot, so it shows in the top
			// row.
			names[0] = "No Internet Connection";
			yield break;
		}
		scoreboardText = download.text;
		String[] lines = scoreboardText.Split('\n');
		int i=0;
		foreach(String s in lines){
			String[] fields = s.Split('\t');
			// Lines with fewer than three tab-separated fields are skipped without using a slot.
			// The third field is milliseconds: 83450 becomes 83.45 s, giving minutes 1 and seconds
			// 23.45, shown as 01:23.45.
			if(fields.Length >= 3){
				names[i] = fields[1];
				float time = System.Convert.ToInt32(fields[2]);
				time/=1000;
				int minutes = (int)(time/60);
				float seconds = time%60;
				String timeString = minutes.ToString("00.")+":"+seconds.ToString("00.00");
				scores[i] = timeString;
				positions[i] = fields[0];
				if(fields.Length==4)
					types[i] = fields[3];
				// The index stops at 9, so storing the tenth row ends parsing and any later lines
				// are ignored.
				if(i<9)
					i++;
				else
					break;
			}
		}
	}
		
		
	
	public virtual void OnGUI ()
	{
		GUI.BeginGroup (new Rect (Screen.width-10-scoreboard.width*k,topOffset,scoreboard.width*k,scoreboard.height*k));
		//Scoreboard
		GUI.DrawTexture(new Rect(0,0,scoreboard.width*k,scoreboard.height*k),scoreboard);
		for(int i = 0; i<10;i++){
			// The colour is set on the shared style, so every row must reset it. A type of "1"
			// draws that row red.
			if(types[i]=="1")
				bigText.normal.textColor = Color.red;
			else
				bigText.normal.textColor = Color.white;
			bigText.alignment = TextAnchor.MiddleLeft;
			// Rows start 60k down and split the texture height minus 70 into ten bands. With a
			// 470-pixel texture and k of 1, each row is 40 high and row 3 starts at 180.
			GUI.Label(new Rect(10*k,60*k+(((scoreboard.height-70)*k)/10)*i,40*k,(((scoreboard.height-70)*k)/10)),positions[i],bigText);
			GUI.Label(new Rect(50*k,60*k+(((scoreboard.height-70)*k)/10)*i,(scoreboard.width-200)*k,(((scoreboard.height-70)*k)/10)),names[i],bigText);
			bigText.alignment = TextAnchor.MiddleRight;
			GUI.Label(new Rect((scoreboard.width-150)*k,60*k+(((scoreboard.height-70)*k)/10)*i,120*k,(((scoreboard.height-70)*k)/10)),scores[i],bigText);
		}
		GUI.EndGroup();
		//Bottom
		if(GUI.Button (new Rect (0,bottomOffset,buttonWidth,buttonHeight), String.Empty, back))
			StartCoroutine (asyncLoadLevel ("MainMenu"));
		
		if(GUI.Button (new Rect (Screen.width-buttonWidth,bottomOffset,buttonWidth,buttonHeight), String.Empty, web))
			Application.OpenURL("http://www.game-server.example/site/");
		
		if(loadingFlag){
			//Dimming background
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),dimmTexture,ScaleMode.StretchToFill);
			Matrix4x4 orig = GUI.matrix;
			Vector2 pivot = new Vector2(Screen.width/2,Screen.height/2);
			GUIUtility.RotateAroundPivot(rotationAngle,pivot);
			Rect spinnerRect = new Rect(Screen.width/2 - 38, Screen.height/2 - 38, 76,76);
			GUI.DrawTexture(spinnerRect,spinnerTexture,ScaleMode.ScaleToFit);
			rotationAngle+=1;
			GUI.matrix = orig;
		}
	}
	
	public virtual IEnumerator asyncLoadLevel (String level)
	{
		loadingFlag = true;
		AsyncOperation async=Application.LoadLevelAsync(level);
		yield return async;
	}
}
