/*
 * Drives a three-way plane picker. selectedPlane moves between 1, 2 and 3 from the arrow buttons
 * in OnGUI or from horizontal swipes in Update. Each move crossfades one of three animation clips
 * linking a pair of positions, played backwards for the reverse direction. OnGUI also draws the
 * bars, the current label and a race button that stays disabled unless plane 2 is selected. A
 * central tap or the race button calls StartRace, and every scene change goes through
 * asyncLoadLevel, whose loadingFlag raises the spinner overlay.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class SelectPlane : MonoBehaviour
{
	//top & bottom menu
	public Texture top;
	public Texture bottom;
	public Texture plane;
	
	//styles
	public GUIStyle previousGS;
	public GUIStyle nextGS;
	public GUIStyle backGS;
	public GUIStyle raceGS;
	public GUIStyle upgradeGS;
	public GUIStyle fontGS;
	
	//constants
	private float buttonWidth = 235f;
	private float buttonHeight = 56f;
	private float topHeight = 151f;
	private float bottomHeight = 221f;
	private float topOffset = 60f;
	private float bottomOffset = 505f;
	private float planeWidth = 504f;
	private float upgradeWidth = 260f;
	
	//dynamic vars
	private int selectedPlane = 1;
	private bool touchFlag = true;
	private bool loadingFlag = false;
	private float rotationAngle = 0f;
	public Texture spinnerTexture;
	public Texture dimmTexture;
	
	// Use this for initialization
	public virtual void Start ()
	{
		
		// Animations advance with scaled time, so a time scale left at zero would freeze the
		// transitions.
		Time.timeScale=1f;
		float k = Screen.height/640f;
		// Widths scale with screen width against 960, while heights and offsets scale with screen
		// height against 640. At 1920×1080, buttonWidth becomes 470 and topOffset 101.25.
		float relation = Screen.width/960f;
		buttonWidth*=relation;
		buttonHeight*=relation;
		planeWidth*=relation;
		upgradeWidth*=relation;
		topHeight*=k;
		bottomHeight*=k;
		topOffset*=k;
		bottomOffset*=k;
		int fontSize = (int) (32*k);
		fontGS.font = Fonts.getFont(fontSize);
		// The scene opens by playing the 1-to-2 transition forward, so the starting selection is
		// 2.
		animation["one_two"].speed=1;
		animation.CrossFade("one_two");
		selectedPlane = 2;
	}
	
	public virtual void OnGUI ()
	{
		//Topbar.
		GUI.DrawTexture(new Rect(0,0,Screen.width,topHeight),top);
		
		//Bottombar
		GUI.DrawTexture(new Rect(0,Screen.height-bottomHeight,Screen.width,bottomHeight),bottom);
		
		//Next/Previous
		if(GUI.Button(new Rect(0,topOffset,buttonWidth,buttonHeight),string.Empty,previousGS)){
			switch(selectedPlane){
			case 1:
				// one_three links plane 1 and plane 3 directly and runs at double speed, forward
				// for 1 to 3 and reversed for 3 to 1.
				animation["one_three"].speed=2;
				animation.CrossFade("one_three");
				selectedPlane=3;
				break;
			case 2:
				animation["one_two"].speed=-1;
				// A clip played backwards has to start from its end, so if it is not playing its
				// time is moved to its length. A clip still mid-transition reverses from where it
				// is.
				if(!animation.IsPlaying("one_two"))
					animation["one_two"].time=animation["one_two"].length;
				animation.CrossFade("one_two");
				selectedPlane=1;
				break;
			case 3:
				animation["two_three"].speed=-1;
				if(!animation.IsPlaying("two_three"))
					animation["two_three"].time=animation["two_three"].length;
				animation.CrossFade("two_three");
				selectedPlane=2;
				break;
			default:
				break;
			}
		}
		if(GUI.Button(new Rect(Screen.width-buttonWidth,topOffset,buttonWidth,buttonHeight),string.Empty,nextGS)){
			switch(selectedPlane){
			case 1:
				animation["one_two"].speed=1;
				animation.CrossFade("one_two");
				selectedPlane=2;
				break;
			case 2:
				animation["two_three"].speed=1;
				animation.CrossFade("two_three");
				selectedPlane=3;
				break;
			case 3:
				animation["one_three"].speed=-2;
				if(!animation.IsPlaying("one_three"))
					animation["one_three"].time=animation["one_three"].length;
				animation.CrossFade("one_three");
				selectedPlane=1;
				break;
			default:
				break;
			}
		}
		//Plane name
		GUI.BeginGroup(new Rect((Screen.width-planeWidth)/2f,topOffset,planeWidth,buttonHeight));
		GUI.DrawTexture(new Rect(0,0,planeWidth,buttonHeight),plane,ScaleMode.StretchToFill);
		//Planes text
		switch(selectedPlane){
		case 1:
			GUI.Label(new Rect(0,0,planeWidth,buttonHeight),"Extra EA-300",fontGS);
			break;
		case 2:
			GUI.Label(new Rect(0,0,planeWidth,buttonHeight),"Pitts Special",fontGS);
			break;
		case 3:
			GUI.Label(new Rect(0,0,planeWidth,buttonHeight),"Sukhoi Su-29",fontGS);
			break;
		default:
			break;
		}
		GUI.EndGroup();
		//Back/Upgrades
		if(GUI.Button(new Rect(0,bottomOffset,buttonWidth,buttonHeight),string.Empty,backGS)){
			//Use it to distinguish between instant race and game
			if(PlayerPrefs.GetString("game_type","instant")=="instant")
				StartCoroutine(asyncLoadLevel("TownChooser"));
			else
				StartCoroutine(asyncLoadLevel("MainMenu"));
		}
		//Locking
		if(selectedPlane!=2){
			// Disabling the GUI here greys out and blocks the race button for planes 1 and 3. It
			// is re-enabled right after so the overlay draws normally.
			GUI.Label(new Rect(Screen.width*0.25f,bottomOffset,Screen.width*0.5f,buttonHeight),"Locked!",fontGS);
			GUI.enabled=false;
		}
		//Race
		if(GUI.Button(new Rect(Screen.width-buttonWidth,bottomOffset,buttonWidth,buttonHeight),string.Empty,raceGS))
			StartRace();
		GUI.enabled=true;
		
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
	
	public virtual IEnumerator asyncLoadLevel (string level)
	{
		loadingFlag = true;
		AsyncOperation async=Application.LoadLevelAsync(level);
		yield return async;
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		// Only the first touch is read. A moving touch inside the middle half of the screen height
		// changes plane once per touch, with leftward movement acting as next and rightward as
		// previous. touchFlag blocks further switches until the touch ends.
		if(Input.touchCount > 0){
			if(Input.GetTouch(0).phase == TouchPhase.Moved && touchFlag == true)
		{
			if(Input.GetTouch(0).position.y > Screen.height*0.25f)
			if(Input.GetTouch(0).position.y < Screen.height*0.75f){
				touchFlag = false;
				Vector2 relativePosition = Input.GetTouch(0).deltaPosition;
				if(relativePosition.x < 0){
					switch(selectedPlane){
					case 1:
						animation["one_two"].speed=1;
						animation.CrossFade("one_two");
						selectedPlane=2;
						break;
					case 2:
						animation["two_three"].speed=1;
						animation.CrossFade("two_three");
						selectedPlane=3;
						break;
					case 3:
						animation["one_three"].speed=-2;
						if(!animation.IsPlaying("one_three"))
							animation["one_three"].time=animation["one_three"].length;
						animation.CrossFade("one_three");
						selectedPlane=1;
						break;
					default:
						break;
					}}
				else if(relativePosition.x > 0){
					switch(selectedPlane){
					case 1:
						animation["one_three"].speed=2;
						animation.CrossFade("one_three");
						selectedPlane=3;
						break;
					case 2:
						
						animation["one_two"].speed=-1;
						if(!animation.IsPlaying("one_two"))
							animation["one_two"].time=animation["one_two"].length;
						animation.CrossFade("one_two");
						selectedPlane=1;
						break;
					case 3:
						
						animation["two_three"].speed=-1;
						if(!animation.IsPlaying("two_three"))
							animation["two_three"].time=animation["two_three"].length;
						animation.CrossFade("two_three");
						selectedPlane=2;
						break;
					default:
						break;
					}}
				return;}
		}
		// A touch that ends without having swiped, inside the box between 25% and 75% of both
		// width and height, counts as a tap and starts the race. Ending any touch re-arms swiping.
		if(Input.GetTouch(0).phase == TouchPhase.Ended){
			if(touchFlag == true){
				if(Input.GetTouch(0).position.x>Screen.width*0.25f)
				if(Input.GetTouch(0).position.x<Screen.width*0.75f)
				if(Input.GetTouch(0).position.y>Screen.height*0.25f)
				if(Input.GetTouch(0).position.y<Screen.height*0.75f)
				StartRace();
			}
			touchFlag=true;
		}
		}
	}
	
	public virtual void StartRace (){
		// The else pairs with the tutorial check. Plane 2 loads the tutorial while the
		// ZadarTutorial preference is zero and Zadar otherwise, and other planes load nothing.
		if(selectedPlane == 2)
			if(PlayerPrefs.GetInt("ZadarTutorial",0)==0)
			StartCoroutine(asyncLoadLevel("ZadarTutorial"));
		else
			StartCoroutine(asyncLoadLevel("Zadar"));
		
	}
}
