/*
 * Draws the in-flight heads-up display for the player's airplane with Unity's immediate-mode GUI.
 * It shows altitude and airspeed dials, a timer, a G readout, throttle and rudder-pedal controls,
 * figure icons, and pause, crash and finish menus. Start scales every pixel size from a 960x640
 * layout by the screen-height ratio and restores the sound and music settings. Update turns the
 * airplane's physics state into display strings and writes Global.throttle, while OnGUI draws
 * everything and writes Global.yaw from the pedals. State is shared through static fields on Track
 * and Global, and scene changes go through asyncLoadLevel, which makes OnGUI draw a dimmed overlay
 * with a spinner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MyGUI : MonoBehaviour
{
	/// <summary>
	/// Transform of the airplane picked through AirplaneChooser, assigned in Start; the gauges read
	/// its position and Rigidbody, and all SendMessage calls go to it.
	/// </summary>
	private Transform target;
	public Transform yellowGate;
	public Transform redGate;
	public Texture yellowArrow;
	public Texture redArrow;
	public Texture startArrow;
	public Texture[] figureTextures;
	public Texture[] successTextures;
	public Texture[] subFigureTextures;
	public Texture altitudeTexture;
	public Texture altitudeBigGaugeTexture;
	public Texture altitudeSmallGaugeTexture;
	public Texture altitudeTopTexture;
	public Texture airSpeedTexture;
	public Texture airSpeedGaugeTexture;
	public Texture airSpeedTopTexure;
	public Texture inGameMenuTexture;
	public GUIStyle musicGUIStyle;
	public GUIStyle soundGUIStyle;
	public GUIStyle resumeGUIStyle;
	public GUIStyle exitGUIStyle;
	public GUIStyle tutorialGUIStyle;
	public GUIStyle calibrateGUIStyle;
	public GUIStyle menuGUIStyle;
	public Texture crashTexture;
	public Texture finishTexture;
	public GUIStyle retryGUIStyle;
	public GUIStyle nextGUIStyle;
	public GUIStyle uploadGUIStyle;
	public GUIStyle mainMenuGUIStyle;
	public GUIStyle leftPedalGUIStyle;
	public GUIStyle rightPedalGUIStyle;
	public GUIStyle throttleGUIStyle;
	public GUIStyle textGUIStyle;
	public GUIStyle scoreGUIStyle;
	/// <summary>
	/// On/off state of the throttle toggle; Update maps it to Global.throttle, and switching it on
	/// for the first time hides the start arrow.
	/// </summary>
	private bool throttleToggle;
	private float flightHeight;
	private float flightSpeed;
	private String timeString;
	private String GString;
	private figure figureLast;
	private figure figureWin;
	/// <summary>
	/// These sizes and offsets are pixels for a 640-pixel-high layout and hold real screen pixels
	/// only after Start has multiplied them by the height ratio.
	/// </summary>
	private float instrumentSize = 175f;
	private float altitudeWidth = 301f;
	private float airspeedWidth = 228f;
	private float pedalHeight = 98f;
	private float pedalWidth = 148f;
	private float throttleHeight = 80f;
	private float throttleWidth = 106f;
	private float instrumentTextWidth = 45f;
	private float instrumentTextHeight = 20f;
	private float altitudeTextOffsetWidth = 70f;
	private float altitudeTextOffsetHeight = 105f;
	private float airspeedTextOffsetWidth = 120f;
	private float airspeedTextOffsetHeight = 105f;
	private float GTextOffsetWidth = 18f;
	private float GTextOffsetHeight = 28f;
	private float timeOffsetWidth = 190f;
	private float timeOffsetHeight = 10f;
	private float timeWidth = 105f;
	private float timeHeight = 25f;
	private float figureSize = 80f;
	private float arrowSize = 32f;
	private float subFigureWidth = 72f;
	private float subFigureHeight = 81f;
	/// <summary>
	/// The old size sets the height of the crash and finish panels, the other one the height of the
	/// pause panel.
	/// </summary>
	private float oldInGameMenuSize = 316f;
	private float inGameMenuSize = 375f;
	private float calibratePosition = 400f;
	private float soundMusicPosition = 460f;
	private float soundMusicHeight = 60f;
	private float soundMusicWidth = 320f;
	private float resumeExitHeight = 56f;
	private float resumeExitWidth = 235f;
	private float menuButtonHeight = 38f;
	private float menuButtonWidth = 160f;
	private float mainMenuButtonWidth = 260f;
	private float startArrowH = 46f;
	private float startArrowW = 230f;
	/// <summary>
	/// Set the first time the throttle is on and never cleared here, so the start arrow shows only
	/// until the first takeoff attempt.
	/// </summary>
	private bool startFlag;
	private bool pause;
	private bool sound = true;
	private bool music = true;
	private bool loadingFlag;
	/// <summary>
	/// Grows by one degree on every OnGUI pass while loading, so the spinner's speed follows how
	/// often OnGUI runs.
	/// </summary>
	private float rotationAngle;
	public Texture spinnerTexture;
	public Texture dimmTexture;

	public virtual void Start()
	{
		target = AirplaneChooser.airplane.transform;
		Input.multiTouchEnabled = false;
		float ratW = Screen.width / 960.0f;
		// Only the height ratio scales the sizes below, so the layout keeps its proportions; on a
		// 1280x720 screen the ratio is 1.125 and instrumentSize becomes 196.875.
		float ratH = Screen.height / 640.0f;
		// Font sizes are cut to whole pixels: 18 * 1.125 = 20.25 gives 20.
		textGUIStyle.font = Fonts.getFont((int)(18 * ratH));
		scoreGUIStyle.font = Fonts.getFont((int)(32 * ratH));
		pedalHeight *= ratH;
		pedalWidth *= ratH;
		throttleHeight *= ratH;
		throttleWidth *= ratH;
		instrumentSize *= ratH;
		altitudeWidth *= ratH;
		airspeedWidth *= ratH;
		instrumentTextWidth *= ratH;
		instrumentTextHeight *= ratH;
		altitudeTextOffsetWidth *= ratH;
		altitudeTextOffsetHeight *= ratH;
		airspeedTextOffsetWidth *= ratH;
		airspeedTextOffsetHeight *= ratH;
		GTextOffsetWidth *= ratH;
		GTextOffsetHeight *= ratH;
		timeOffsetWidth *= ratH;
		timeOffsetHeight *= ratH;
		timeWidth *= ratH;
		timeHeight *= ratH;
		figureSize *= ratH;
		arrowSize *= ratH;
		subFigureWidth *= ratH;
		subFigureHeight *= ratH;
		// Starting with the current figure means OnGUI sees no change on its first pass, and
		// NOTHING keeps the previous-figure icon hidden until the track moves on.
		figureLast = Track.figureActive;
		figureWin = figure.NOTHING;
		oldInGameMenuSize *= ratH;
		inGameMenuSize *= ratH;
		soundMusicHeight *= ratH;
		soundMusicWidth *= ratH;
		resumeExitHeight *= ratH;
		resumeExitWidth *= ratH;
		soundMusicPosition *= ratH;
		calibratePosition *= ratH;
		menuButtonHeight *= ratH;
		menuButtonWidth *= ratH;
		mainMenuButtonWidth *= ratH;
		startArrowH *= ratH;
		startArrowW *= ratH;
		// The setting is stored as "on" or "off", and a missing key counts as on; the airplane is
		// told right away so its audio matches the saved choice.
		sound = PlayerPrefs.GetString("sound", "on") == "on";
		if (sound)
		{
			target.SendMessage("turnOnSound");
		}
		else
		{
			target.SendMessage("turnOffSound");
		}
		// Music is only read here to seed the toggle; Music.Play and Music.Stop are called only
		// when that toggle changes in the pause menu.
		music = PlayerPrefs.GetString("music", "on") == "on";
	}

	public virtual void Update()
	{
		// Height above zero is multiplied by the metre-to-foot factor and clamped so anything
		// below zero reads 000.
		flightHeight = target.position.y * 3.28084f;
		flightHeight = Mathf.Clamp(flightHeight, 0f, float.PositiveInfinity);
		// Raw speed in world units per second; OnGUI scales it by 4.2 for the label and uses it
		// directly for the needle.
		flightSpeed = target.GetComponent<Rigidbody>().velocity.magnitude;
		// Track.timer of 125.5 gives minutes 2 and seconds 5.5, shown as "02:05.50".
		int minutes = (int)(Track.timer / 60);
		float seconds = Track.timer % 60;
		timeString = minutes.ToString("00.") + ":" + seconds.ToString("00.00");
		// Angular velocity in the airplane's own axes: the pitch rate times -7, plus up.y (1
		// level, -1 inverted), plus half the absolute local z rate. Level with no rotation gives
		// 1.0; a local x rate of -0.5 while level gives 3.5 + 1 = 4.5.
		Vector3 angularSpeedLocal = target.transform.InverseTransformDirection(target.GetComponent<Rigidbody>().angularVelocity);
		float gForce = -angularSpeedLocal.x * 7 + target.transform.up.y + Mathf.Abs(angularSpeedLocal.z / 2);
		GString = gForce.ToString("0.0");
		// Written every frame, so a toggle change made in OnGUI reaches Global on the next Update.
		Global.throttle = throttleToggle ? 100 : 0;
	}

	public virtual void OnGUI()
	{
		// Left instrument panel; the label rectangles inside the group are relative to its corner
		// at (10, 10).
		GUI.BeginGroup(new Rect(10, 10, altitudeWidth, instrumentSize));
		GUI.DrawTexture(new Rect(0, 0, altitudeWidth, instrumentSize), altitudeTexture);
		GUI.Label(new Rect(altitudeTextOffsetWidth, altitudeTextOffsetHeight, instrumentTextWidth, instrumentTextHeight), flightHeight.ToString("000"), textGUIStyle);
		GUI.Label(new Rect(timeOffsetWidth, timeOffsetHeight, timeWidth, timeHeight), timeString, textGUIStyle);
		GUI.EndGroup();
		// The GUI matrix is saved and restored around each rotated needle so the rotation does not
		// carry over to later drawing.
		Matrix4x4 savedMatrix = GUI.matrix;
		// The big needle turns 360 degrees per 100 feet and the small one 36, one turn per 1000
		// feet; at 250 feet they sit at 900 (half a turn past two) and 90 degrees.
		float angle1 = flightHeight * 360 / 100;
		Vector2 pivotPoint = new Vector2((10 + instrumentSize / 2), (10 + instrumentSize / 2));
		GUIUtility.RotateAroundPivot(angle1, pivotPoint);
		Rect bigGaugePosition = new Rect(10, 10, instrumentSize, instrumentSize);
		GUI.DrawTexture(bigGaugePosition, altitudeBigGaugeTexture, ScaleMode.ScaleToFit);
		GUI.matrix = savedMatrix;
		savedMatrix = GUI.matrix;
		float angle2 = flightHeight * 36 / 100;
		pivotPoint = new Vector2((10 + instrumentSize / 2), (10 + instrumentSize / 2));
		GUIUtility.RotateAroundPivot(angle2, pivotPoint);
		Rect smallGaugePosition = new Rect(10, 10, instrumentSize, instrumentSize);
		GUI.DrawTexture(smallGaugePosition, altitudeSmallGaugeTexture, ScaleMode.ScaleToFit);
		GUI.matrix = savedMatrix;
		// The cap texture is drawn last and unrotated so it covers the needle pivots.
		GUI.DrawTexture(new Rect(10, 10, instrumentSize, instrumentSize), altitudeTopTexture);
		// Right-aligned airspeed panel, 10 pixels in from the screen edge.
		GUI.BeginGroup(new Rect((Screen.width - 10) - airspeedWidth, 10, airspeedWidth, instrumentSize));
		GUI.DrawTexture(new Rect(0, 0, airspeedWidth, instrumentSize), airSpeedTexture);
		GUI.Label(new Rect(airspeedTextOffsetWidth, airspeedTextOffsetHeight, instrumentTextWidth, instrumentTextHeight), (flightSpeed * 4.2f).ToString("000"), textGUIStyle);
		GUI.Label(new Rect(GTextOffsetWidth, GTextOffsetHeight, instrumentTextWidth, instrumentTextHeight), GString, textGUIStyle);
		GUI.EndGroup();
		savedMatrix = GUI.matrix;
		// The needle starts at 55 degrees and moves 5 degrees per unit of speed, hitting the 310
		// limit at speed 51, which the label shows as 214.
		float angle3 = Mathf.Clamp((55 + flightSpeed * 5), 55f, 310f);
		pivotPoint = new Vector2((((Screen.width - 10) - instrumentSize / 2)), (10 + instrumentSize / 2));
		GUIUtility.RotateAroundPivot(angle3, pivotPoint);
		Rect airSpeedPosition = new Rect(((Screen.width - 10) - instrumentSize), 10, instrumentSize, instrumentSize);
		GUI.DrawTexture(airSpeedPosition, airSpeedGaugeTexture, ScaleMode.ScaleToFit);
		GUI.matrix = savedMatrix;
		GUI.DrawTexture(new Rect(((Screen.width - 10) - instrumentSize), 10, instrumentSize, instrumentSize), airSpeedTopTexure);
		// Flight controls are greyed out while paused, crashed or finished; GUI.enabled is set
		// back to true before the menus so their buttons still respond.
		if (pause || Global.crashFlag || Track.finishFlag)
		{
			GUI.enabled = false;
		}
		// The throttle sits above the left pedal, 20 pixels above the bottom edge plus the pedal
		// height.
		throttleToggle = GUI.Toggle(new Rect(10, (Screen.height - 20) - pedalHeight - throttleHeight, throttleWidth, throttleHeight), throttleToggle, string.Empty, throttleGUIStyle);
		if (!startFlag)
		{
			if (throttleToggle)
			{
				startFlag = true;
			}
			// The arrow sits just right of the throttle and is still drawn on the pass where the
			// throttle is first switched on.
			GUI.DrawTexture(new Rect(20 + throttleWidth, (Screen.height - 30) - pedalHeight - startArrowH, startArrowW, startArrowH), startArrow);
		}
		// RepeatButton reports true while held; the left pedal sets -1 or resets to 0, then the
		// right pedal can overwrite with 1, so holding both gives 1.
		if (GUI.RepeatButton(new Rect(10, (Screen.height - 10) - pedalHeight, pedalWidth, pedalHeight), string.Empty, leftPedalGUIStyle))
		{
			Global.yaw = -1;
		}
		else
		{
			Global.yaw = 0;
		}
		if (GUI.RepeatButton(new Rect((Screen.width - 10) - pedalWidth, (Screen.height - 10) - pedalHeight, pedalWidth, pedalHeight), string.Empty, rightPedalGUIStyle))
		{
			Global.yaw = 1;
		}
		GUI.enabled = true;
		// The pause menu appears after the menu button sets timeScale to 0; each way out sets it
		// back to 1 so the game is not left frozen.
		if (pause)
		{
			GUI.DrawTexture(new Rect(0, Screen.height - inGameMenuSize, Screen.width, inGameMenuSize), inGameMenuTexture);
			// Calibrate asks the airplane to recalibrate and resumes play in the same click.
			if (GUI.Button(new Rect((Screen.width - mainMenuButtonWidth) / 2, calibratePosition, mainMenuButtonWidth, resumeExitHeight), string.Empty, calibrateGUIStyle))
			{
				target.SendMessage("Calibrate");
				Time.timeScale = 1f;
				pause = false;
			}
			GUI.BeginGroup(new Rect(0, soundMusicPosition, Screen.width, soundMusicHeight));
			// The two toggles sit either side of the screen centre with a 2-pixel gap each, inside
			// a full-width group at soundMusicPosition.
			var newSound = GUI.Toggle(new Rect(Screen.width / 2 - soundMusicWidth - 2, 0, soundMusicWidth, soundMusicHeight), sound, string.Empty, soundGUIStyle);
			var newMusic = GUI.Toggle(new Rect(Screen.width / 2 + 2, 0, soundMusicWidth, soundMusicHeight), music, string.Empty, musicGUIStyle);
			if (newSound != sound)
			{
				sound = newSound;
				// Saved in the same "on"/"off" form that Start reads back.
				PlayerPrefs.SetString("sound", !sound ? "off" : "on");
				if (sound)
				{
					target.SendMessage("turnOnSound");
				}
				else
				{
					target.SendMessage("turnOffSound");
				}
			}
			if (newMusic != music)
			{
				music = newMusic;
				PlayerPrefs.SetString("music", !music ? "off" : "on");
				if (music)
				{
					Music.Play();
				}
				else
				{
					Music.Stop();
				}
			}
			GUI.EndGroup();
			if (GUI.Button(new Rect((Screen.width - mainMenuButtonWidth) / 2, (Screen.height - resumeExitHeight) - 5, mainMenuButtonWidth, resumeExitHeight), string.Empty, tutorialGUIStyle))
			{
				Time.timeScale = 1f;
				pause = false;
				// Loads a scene named after the current one with "Tutorial" appended.
				StartCoroutine(asyncLoadLevel(Application.loadedLevelName + "Tutorial"));
			}
			if (GUI.Button(new Rect(0, (Screen.height - resumeExitHeight) - 5, resumeExitWidth, resumeExitHeight), string.Empty, exitGUIStyle))
			{
				Time.timeScale = 1f;
				// The pause flag stays set, so the pause menu keeps drawing under the loading
				// overlay until the new scene replaces this one.
				StartCoroutine(asyncLoadLevel("MainMenu"));
			}
			if (GUI.Button(new Rect(Screen.width - resumeExitWidth, (Screen.height - resumeExitHeight) - 5, resumeExitWidth, resumeExitHeight), string.Empty, resumeGUIStyle))
			{
				Time.timeScale = 1f;
				pause = false;
			}
		}
		else 
		{
			if (Global.crashFlag)
			{
				GUI.DrawTexture(new Rect(0, Screen.height - oldInGameMenuSize, Screen.width, oldInGameMenuSize), crashTexture);
				// Retry only sends Restart to the airplane; clearing the crash state is up to the
				// receiver, since nothing here resets crashFlag.
				if (GUI.Button(new Rect(0, (Screen.height - resumeExitHeight) - 5, resumeExitWidth, resumeExitHeight), string.Empty, retryGUIStyle))
				{
					target.SendMessage("Restart");
				}
				if (GUI.Button(new Rect((Screen.width - mainMenuButtonWidth) / 2, (Screen.height - resumeExitHeight) - 5, mainMenuButtonWidth, resumeExitHeight), string.Empty, mainMenuGUIStyle))
				{
					StartCoroutine(asyncLoadLevel("MainMenu"));
				}
			}
			else
			{
				if (Track.finishFlag)
				{
					GUI.DrawTexture(new Rect(0, Screen.height - oldInGameMenuSize, Screen.width, oldInGameMenuSize), finishTexture);
					// The label shows the run time and the penalty from Track.penal on a second
					// line.
					GUI.Label(new Rect(0, Screen.height - oldInGameMenuSize, Screen.width, oldInGameMenuSize), timeString + "\nPenal: +" + Track.penal.ToString(), scoreGUIStyle);
					if (GUI.Button(new Rect(0, (Screen.height - resumeExitHeight) - 5, resumeExitWidth, resumeExitHeight), string.Empty, retryGUIStyle))
					{
						// Each finish button stores the time first when the game type is
						// "tournament"; with no saved type the default "instant_race" skips
						// saving.
						if (PlayerPrefs.GetString("game_type", "instant_race") == "tournament")
						{
							SaveScore();
						}
						target.SendMessage("Restart");
					}
					if (GUI.Button(new Rect((Screen.width - mainMenuButtonWidth) / 2, (Screen.height - resumeExitHeight) - 5, mainMenuButtonWidth, resumeExitHeight), string.Empty, uploadGUIStyle))
					{
						if (PlayerPrefs.GetString("game_type", "instant_race") == "tournament")
						{
							SaveScore();
						}
						Time.timeScale = 1;
						StartCoroutine(asyncLoadLevel("Scoreboard"));
					}
					if (GUI.Button(new Rect(Screen.width - resumeExitWidth, (Screen.height - resumeExitHeight) - 5, resumeExitWidth, resumeExitHeight), string.Empty, nextGUIStyle))
					{
						if (PlayerPrefs.GetString("game_type", "instant_race") == "tournament")
						{
							SaveScore();
						}
						Time.timeScale = 1;
						// Next alternates between two scenes: from "Zadar" it loads "Zagreb", from
						// any other scene it loads "Zadar".
						if (Application.loadedLevelName == "Zadar")
						{
							StartCoroutine(asyncLoadLevel("Zagreb"));
						}
						else
						{
							StartCoroutine(asyncLoadLevel("Zadar"));
						}
					}
				}
				else
				{
					// The menu button shows only in normal flight and freezes time by setting
					// timeScale to 0.
					if (GUI.Button(new Rect((Screen.width - menuButtonWidth) / 2, (Screen.height - menuButtonHeight) - 5, menuButtonWidth, menuButtonHeight), string.Empty, menuGUIStyle))
					{
						Time.timeScale = 0f;
						pause = true;
					}
				}
			}
		}
		// The sub-figure icon sits centred just below the main icon (its y is figureSize); enum
		// values without a case draw nothing.
		switch (Track.subFigure)
		{
			case subFigureEnum.BIG:
				GUI.DrawTexture(new Rect((Screen.width - subFigureWidth) / 2, figureSize, subFigureWidth, subFigureHeight), subFigureTextures[0]);
				break;
			case subFigureEnum.MID:
				GUI.DrawTexture(new Rect((Screen.width - subFigureWidth) / 2, figureSize, subFigureWidth, subFigureHeight), subFigureTextures[1]);
				break;
			case subFigureEnum.SMALL:
				GUI.DrawTexture(new Rect((Screen.width - subFigureWidth) / 2, figureSize, subFigureWidth, subFigureHeight), subFigureTextures[2]);
				break;
			case subFigureEnum.STOP:
				GUI.DrawTexture(new Rect((Screen.width - subFigureWidth) / 2, figureSize, subFigureWidth, subFigureHeight), subFigureTextures[3]);
				break;
			case subFigureEnum.ROLL_R:
				GUI.DrawTexture(new Rect((Screen.width - subFigureWidth) / 2, figureSize, subFigureWidth, subFigureHeight), subFigureTextures[4]);
				break;
			case subFigureEnum.ROLL_L:
				GUI.DrawTexture(new Rect((Screen.width - subFigureWidth) / 2, figureSize, subFigureWidth, subFigureHeight), subFigureTextures[5]);
				break;
		}
		// successTextures[0] is the backdrop for the current icon, while entries 1 and 2 are the
		// marks drawn over the previous one.
		GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2, 10, figureSize, figureSize), successTextures[0]);
		// When the active figure changes, the one just left becomes figureWin and stays shown one
		// icon-width left of centre until the next change; at 960 wide and size 80 that is x 360
		// beside the current icon at x 440.
		if (figureLast != Track.figureActive)
		{
			figureWin = figureLast;
			figureLast = Track.figureActive;
		}
		if (figureWin != figure.NOTHING)
		{
			Color tempColor = GUI.color;
			// The previous figure is drawn at half opacity, then alpha is set back to 1 for the
			// success mark.
			tempColor.a = 0.5f;
			GUI.color = tempColor;
			switch (figureWin)
			{
				case figure.YELLOW_GATE:
					GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2 - figureSize, 10, figureSize, figureSize), figureTextures[0]);
					break;
				case figure.RED_GATE:
					GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2 - figureSize, 10, figureSize, figureSize), figureTextures[1]);
					break;
				case figure.HALF_CUBAN_8:
					GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2 - figureSize, 10, figureSize, figureSize), figureTextures[2]);
					break;
				case figure.CUBAN_8:
					GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2 - figureSize, 10, figureSize, figureSize), figureTextures[3]);
					break;
				case figure.HUMMERHEAD:
					GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2 - figureSize, 10, figureSize, figureSize), figureTextures[4]);
					break;
				case figure.HUMPTY_DUMPTY:
					GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2 - figureSize, 10, figureSize, figureSize), figureTextures[5]);
					break;
				case figure.IMMELMAN:
					GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2 - figureSize, 10, figureSize, figureSize), figureTextures[6]);
					break;
				case figure.LOOP:
					GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2 - figureSize, 10, figureSize, figureSize), figureTextures[7]);
					break;
				case figure.ROLL_L:
					GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2 - figureSize, 10, figureSize, figureSize), figureTextures[8]);
					break;
				// Both roll directions share figureTextures[8], and indices run to 10, so
				// figureTextures needs at least 11 entries.
				case figure.ROLL_R:
					GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2 - figureSize, 10, figureSize, figureSize), figureTextures[8]);
					break;
				case figure.FINISH:
					GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2 - figureSize, 10, figureSize, figureSize), figureTextures[9]);
					break;
				case figure.P_LOOP:
					GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2 - figureSize, 10, figureSize, figureSize), figureTextures[10]);
					break;
			}
			tempColor = GUI.color;
			tempColor.a = 1;
			GUI.color = tempColor;
			// Track.success is read on every pass rather than stored with figureWin, so the mark
			// shows its current value.
			if (Track.success)
			{
				GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2 - figureSize, 10, figureSize, figureSize), successTextures[1]);
			}
			else
			{
				GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2 - figureSize, 10, figureSize, figureSize), successTextures[2]);
			}
		}
		switch (Track.figureActive)
		{
			case figure.YELLOW_GATE:
				GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2, 10, figureSize, figureSize), figureTextures[0]);
				// Only the gate figures also get an off-screen pointer toward their gate.
				DrawArrow(yellowGate, yellowArrow);
				break;
			case figure.RED_GATE:
				GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2, 10, figureSize, figureSize), figureTextures[1]);
				DrawArrow(redGate, redArrow);
				break;
			case figure.HALF_CUBAN_8:
				GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2, 10, figureSize, figureSize), figureTextures[2]);
				break;
			case figure.CUBAN_8:
				GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2, 10, figureSize, figureSize), figureTextures[3]);
				break;
			case figure.HUMMERHEAD:
				GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2, 10, figureSize, figureSize), figureTextures[4]);
				break;
			case figure.HUMPTY_DUMPTY:
				GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2, 10, figureSize, figureSize), figureTextures[5]);
				break;
			case figure.IMMELMAN:
				GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2, 10, figureSize, figureSize), figureTextures[6]);
				break;
			case figure.LOOP:
				GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2, 10, figureSize, figureSize), figureTextures[7]);
				break;
			case figure.ROLL_L:
				GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2, 10, figureSize, figureSize), figureTextures[8]);
				break;
			case figure.ROLL_R:
				GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2, 10, figureSize, figureSize), figureTextures[8]);
				break;
			case figure.FINISH:
				GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2, 10, figureSize, figureSize), figureTextures[9]);
				break;
			case figure.P_LOOP:
				GUI.DrawTexture(new Rect((Screen.width - figureSize) / 2, 10, figureSize, figureSize), figureTextures[10]);
				break;
		}
		if (loadingFlag)
		{
			// The overlay covers the whole screen; the spinner is a fixed 76 pixels that is not
			// scaled by the height ratio.
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), dimmTexture, ScaleMode.StretchToFill);
			Matrix4x4 spinnerMatrix = GUI.matrix;
			Vector2 spinnerPivot = new Vector2(Screen.width / 2, Screen.height / 2);
			GUIUtility.RotateAroundPivot(rotationAngle, spinnerPivot);
			Rect spinnerPosition = new Rect(Screen.width / 2 - 38, Screen.height / 2 - 38, 76, 76);
			GUI.DrawTexture(spinnerPosition, spinnerTexture, ScaleMode.ScaleToFit);
			rotationAngle += 1;
			GUI.matrix = spinnerMatrix;
		}
	}

	public virtual void DrawArrow(Transform gate, Texture arrow)
	{
		// A gate that is in front of the camera and inside the 0 to 1 viewport on both axes is
		// visible, so no arrow is drawn.
		Vector3 screenSpacePosition = Camera.main.WorldToViewportPoint(gate.transform.position);
		if (screenSpacePosition.z >= 0 && screenSpacePosition.x >= 0 && screenSpacePosition.x <= 1 && screenSpacePosition.y >= 0 && screenSpacePosition.y <= 1)
		{
			return;
		}
		Vector3 position = Camera.main.WorldToScreenPoint(gate.transform.position);
		// The point is moved so the origin sits near the screen centre, offset by half the arrow
		// size.
		position.x = position.x - (Screen.width + arrowSize) / 2;
		position.y = position.y - (Screen.height - arrowSize) / 2;
		// Behind the camera the projection comes out mirrored, so the point is negated; if it then
		// falls inside the screen it is pushed to the top or bottom edge so the arrow stays on the
		// border.
		if (position.z < 0)
		{
			position.x = -position.x;
			position.y = -position.y;
			if (!(Mathf.Abs(position.x) >= Screen.width / 2) && !(Mathf.Abs(position.y) >= Screen.height / 2))
			{
				position.y = Mathf.Sign(position.y) * Screen.height / 2;
			}
		}
		position.x = Mathf.Clamp(position.x, -Screen.width / 2, Screen.width / 2 - arrowSize);
		// x is clamped to keep the arrow on screen, and y is clamped then flipped because screen
		// points grow upward while GUI y grows downward.
		position.y = -Mathf.Clamp(position.y, -Screen.height / 2 + arrowSize, Screen.height / 2);
		Matrix4x4 savedMatrix = GUI.matrix;
		Vector2 pivotPoint = new Vector2(position.x + (Screen.width + arrowSize) / 2, position.y + (Screen.height + arrowSize) / 2);
		// The arrow turns to point along the offset from the centre; a gate far to the right
		// clamps x to 448 on a 960-wide screen with a 32-pixel arrow, and with y at 0 the angle is
		// -90 degrees.
		float angle = Mathf.Rad2Deg * -Mathf.Atan2(position.x, position.y);
		GUIUtility.RotateAroundPivot(angle, pivotPoint);
		GUI.DrawTexture(new Rect(position.x + Screen.width / 2, position.y + Screen.height / 2, arrowSize, arrowSize), arrow);
		GUI.matrix = savedMatrix;
	}

	public virtual IEnumerator asyncLoadLevel(string level)
	{
		// The flag makes OnGUI draw the loading overlay; nothing here clears it, since the loaded
		// scene replaces this object.
		loadingFlag = true;
		AsyncOperation async = Application.LoadLevelAsync(level);
		yield return async;
	}

	public virtual void SaveScore()
	{
		// The best time is kept per scene and user under a key made of the scene name plus the
		// saved username.
		float scoreLast = PlayerPrefs.GetFloat(Application.loadedLevelName + PlayerPrefs.GetString("username", string.Empty), 0f);
		// A stored 0 means no time yet; otherwise only a faster run replaces it, so with 95.2
		// stored a time of 90.1 is saved and 100 is ignored.
		if (scoreLast != 0 && Track.timer >= scoreLast)
		{
			return;
		}
		PlayerPrefs.SetFloat(Application.loadedLevelName + PlayerPrefs.GetString("username", string.Empty), Track.timer);
		print("spemio u " + Application.loadedLevelName + PlayerPrefs.GetString("username", string.Empty) + " " + Track.timer.ToString());
	}
}
