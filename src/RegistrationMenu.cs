/*
 * Runs an account sign-up screen drawn with immediate-mode GUI. Start scales the layout once by
 * screen height, and each OnGUI call then redraws three input fields and two buttons. Submit
 * starts the Register coroutine only when both password entries match. Register posts the name and
 * password, then either saves the name and opens the main menu or raises the taken-name message.
 * Register and asyncLoadLevel both set loadingFlag, which makes OnGUI overlay a dimmed backdrop
 * and a rotating spinner.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

[System.Serializable]
[ExecuteInEditMode]
public class RegistrationMenu : MonoBehaviour
{
	//style
	public GUIStyle textBox1;
	public GUIStyle textBox2;
	public GUIStyle bigText;
	public GUIStyle back;
	public GUIStyle submit;
	private float buttonWidth = 235;
	private float buttonHeight = 56;
	private float middleButton = 260;
	private float bottomOffset = 505;
	private float topOffset = 90;
	private float topHeight = 200;
	
	//vars
	private string username = String.Empty;
	private string password = String.Empty;
	private string passwordR = String.Empty;
	private float k;
	private bool loadingFlag = false;
	private float rotationAngle = 0f;
	public Texture spinnerTexture;
	public Texture dimmTexture;
	private bool incorrectFlag = false;
	private bool passwordMatch = true;
	
	// Use this for initialization
	public virtual void Start ()
	{
		// Layout values are authored for a 640-pixel-high screen. On a 960-pixel screen k is 1.5,
		// so fonts become 48 and buttonHeight 56 becomes 84. These multiplications run once, so
		// the fields hold scaled values from then on.
		k = Screen.height/640f;
		bigText.font = Fonts.getFont((int)(32*k));
		textBox1.font = Fonts.getFont((int)(32*k));
		textBox2.font = Fonts.getFont((int)(32*k));
		buttonHeight*=k;
		buttonWidth*=k;
		middleButton*=k;
		bottomOffset*=k;
		topOffset*=k;
		topHeight*=k;
	}
	
	public virtual void OnGUI ()
	{
		//Top
		GUI.BeginGroup (new Rect (0, topOffset, Screen.width, topHeight));
		//centering text
		bigText.alignment = TextAnchor.MiddleRight;
		GUI.Label (new Rect (0.2f,0,Screen.width*0.4f, topHeight/3), "Username", bigText);
		GUI.Label (new Rect (0,topHeight/3,Screen.width*0.4f, topHeight/3), "Password", bigText);
		GUI.Label (new Rect (0,2*topHeight/3,Screen.width*0.4f, topHeight/3), "Repeat password", bigText);
		username = GUI.TextField (new Rect (Screen.width*0.4f,0, textBox1.normal.background.width * k,textBox1.normal.background.height *k), username,textBox1);
		password = GUI.PasswordField (new Rect (Screen.width*0.4f,topHeight/3, textBox2.normal.background.width * k,textBox2.normal.background.height *k), password,'*',textBox2);
		passwordR = GUI.PasswordField (new Rect (Screen.width*0.4f,2*topHeight/3, textBox1.normal.background.width * k,textBox1.normal.background.height *k), passwordR,'*',textBox1);
		GUI.EndGroup ();
		
		//Bottom
		if(GUI.Button (new Rect (0,bottomOffset,buttonWidth,buttonHeight), String.Empty, back))
			StartCoroutine (asyncLoadLevel ("Login"));
		
			
		// Matching entries clear the mismatch message and start Register. A mismatch only sets the
		// flag, so the message stays until a later submit with matching entries.
		if(GUI.Button (new Rect (Screen.width-buttonWidth,bottomOffset,buttonWidth,buttonHeight), String.Empty, submit))
			if (password==passwordR){
			passwordMatch = true;
			StartCoroutine (Register ());}
			else
			passwordMatch = false;
		
		if(!passwordMatch){
			bigText.alignment = TextAnchor.MiddleCenter;
			GUI.Label (new Rect (0,Screen.height/2,Screen.width,50*k), "Passwords don't match", bigText);
		}
		
		if(incorrectFlag){
			bigText.alignment = TextAnchor.MiddleCenter;
			GUI.Label (new Rect (0,Screen.height/2,Screen.width,50*k), "Username taken", bigText);
		}
		
		if(loadingFlag){
			//Dimming background
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),dimmTexture,ScaleMode.StretchToFill);
			// The rotation is applied to GUI.matrix and restored afterwards so only the spinner
			// turns. rotationAngle grows one degree per OnGUI call, which sets the spin speed.
			Matrix4x4 orig = GUI.matrix;
			Vector2 pivot = new Vector2(Screen.width/2,Screen.height/2);
			GUIUtility.RotateAroundPivot(rotationAngle,pivot);
			Rect spinnerRect = new Rect(Screen.width/2 - 38, Screen.height/2 - 38, 76,76);
			GUI.DrawTexture(spinnerRect,spinnerTexture,ScaleMode.ScaleToFit);
			rotationAngle+=1;
			GUI.matrix = orig;
		}
	}
	
	
	public virtual IEnumerator Register ()
	{
		// The name travels escaped in the query string and the password in the form body.
		// Supplying post data makes WWW send a POST, with a fixed Basic Authorization header added
		// to the form's headers.
		string registration_url = "http://www.game-server.example/game/register_user.php?username=" + WWW.EscapeURL(username);
		WWWForm form = new WWWForm ();
		form.AddField ("name", "value");
		form.AddField ("password", password);
  		Hashtable headers = form.headers;
  		byte[] rawData = form.data;
  		headers["Authorization"] = "Basic " +  Convert.ToBase64String (Encoding.ASCII.GetBytes ("API_USER:API_PASSWORD"));
		WWW download=new WWW (registration_url, rawData, headers);
		loadingFlag = true;
		// The spinner shows only while the request is pending. On a network error the coroutine
		// logs and stops with both message flags unchanged.
		yield return download;
		loadingFlag=false;
		if (!String.IsNullOrEmpty (download.error)) {
			Debug.Log ("Error downloading: " + download.error);
			yield break;
		}
		
		else
		Debug.Log(download.text);
		// A reply starting with this marker counts as success: the name is stored under the
		// username preference and the main menu loads. Any other reply sets the taken-name
		// message.
		if(download.text.StartsWith("<user inserted>")){
		incorrectFlag = false;
		PlayerPrefs.SetString("username",username);
		StartCoroutine(asyncLoadLevel("MainMenu"));
		}
		else
		incorrectFlag=true;
	}
	
	public virtual IEnumerator asyncLoadLevel (String level)
	{
		// The flag is never cleared here, so the spinner covers the screen until the new scene
		// replaces this one.
		loadingFlag = true;
		AsyncOperation async=Application.LoadLevelAsync(level);
		yield return async;
	}
}
