/*
 * Runs a two-town selection screen. Start scales the layout to the screen and reads the saved best
 * times. OnGUI draws the arrow buttons, the town name, a score line and a sliding row of town
 * images, and Update turns touch swipes and taps into the same actions. selectedTown, either 0 or
 * 1, is the shared state that the buttons, swipes, carousel and LoadHangar all read. Every scene
 * load goes through asyncLoadLevel, whose loadingFlag makes OnGUI dim the screen and draw a
 * spinner.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class SelectTown : MonoBehaviour
{
    public Texture[] towns;
    public Texture townName;
    public GUIStyle previousGS, nextGS, backGS, raceGS, fontGS;

    /// <summary>
    /// Sizes are given for a 960x640 reference layout, and Start scales most of them to the real
    /// screen.
    /// </summary>
    private float buttonWidth = 235, buttonHeight = 56;
    private float topHeight = 151, bottomHeight = 221, topOffset = 60, bottomOffset = 505;
    private float townNameWidth = 504, upgradeWidth = 260;
    private float townWidth = 584, townHeight = 330;
    /// <summary>
    /// Index into towns. Start calls Forward, so the screen opens on town 1, and every control
    /// flips it between 0 and 1.
    /// </summary>
    private int selectedTown;

    /// <summary>
    /// True only between touches; cleared when a touch moves in the middle band so its ending does
    /// not also count as a tap.
    /// </summary>
    private bool touchFlag = true;
    private bool loadingFlag;
    private float rotationAngle;
    public Texture spinnerTexture, dimmTexture;

    /// <summary>
    /// Eased horizontal position of the carousel, measured in town slots, which chases selectedTown
    /// each OnGUI call.
    /// </summary>
    private float lerp;
    public float score1, score2;
    public string timeString1, timeString2;

    public virtual void Start()
    {
        Time.timeScale = 1;
        // On a 1920x1080 screen heightRatio is 1.6875 and widthRatio is 2, so buttons become 470
        // wide while the town images, scaled only by height, keep their aspect.
        float heightRatio = Screen.height / 640.0f;
        float widthRatio = Screen.width / 960.0f;

        // Compute fixed dimensions based on visible screen size
        townWidth *= heightRatio;
        townHeight *= heightRatio;
        buttonWidth *= widthRatio;
        buttonHeight *= widthRatio;
        townNameWidth *= widthRatio;
        topOffset *= heightRatio;
        bottomOffset *= heightRatio;

        int fontSize = (int)(32 * heightRatio);
        fontGS.font = Fonts.getFont(fontSize);

        // Best times are stored under the town name plus the username, and a missing key reads as
        // 0.
        float time = PlayerPrefs.GetFloat("Zagreb" + PlayerPrefs.GetString("username"));
        // The cast applies to time before the division, so this is whole minutes: 125.5 seconds
        // gives 2 minutes and 5.5 seconds, shown with two decimals.
        int min = (int)time / 60;

        float sec = time % 60;
        timeString1 = min.ToString("00.") + ":" + sec.ToString("00.00");

        time = PlayerPrefs.GetFloat("Zadar" + PlayerPrefs.GetString("username"));
        min = (int)time / 60;

        sec = time % 60;
        timeString2 = min.ToString("00.") + ":" + sec.ToString("00.00");

        Forward();
    }

    public virtual void OnGUI()
    {
        // Buttons
        if (GUI.Button(new Rect(0, topOffset, buttonWidth, buttonHeight), "", previousGS))
        {
            // With two towns both arrows act as a toggle: from 0 Forward gives 1, and from 1 Back
            // gives 0.
            switch (selectedTown)
            {
                case 0:
                    Forward();
                    break;
                case 1:
                    Back();
                    break;
            }
        }
        if (GUI.Button(new Rect(Screen.width - buttonWidth, topOffset, buttonWidth, buttonHeight), "", nextGS))
        {
            switch (selectedTown)
            {
                case 0:
                    Forward();
                    break;
                case 1:
                    Back();
                    break;
            }
        }

        // Town Name
        GUI.BeginGroup(new Rect((Screen.width - townNameWidth) / 2, topOffset, townNameWidth, buttonHeight));
        GUI.DrawTexture(new Rect(0, 0, townNameWidth, buttonHeight), townName);
        switch (selectedTown)
        {
            case 0:
                GUI.Label(new Rect(0, 0, townNameWidth, buttonHeight), "Zagreb", fontGS);
                break;
            case 1:
                GUI.Label(new Rect(0, 0, townNameWidth, buttonHeight), "Zadar", fontGS);
                break;
        }
        GUI.EndGroup();

        // Button
        if (GUI.Button(new Rect(0, bottomOffset, buttonWidth, buttonHeight), "", backGS))
            StartCoroutine(asyncLoadLevel("MainMenu"));

        // Upgrade Score
        switch (selectedTown)
        {
            case 0:
                {
                    GUI.Label(new Rect(0, bottomOffset, Screen.width, buttonHeight), "Locked!", fontGS);
                    // Town 0 is locked, so disabling the GUI makes the race button below inert
                    // until GUI.enabled is restored right after it.
                    GUI.enabled = false;
                    break;
                }
            case 1:
                GUI.Label(new Rect(0, bottomOffset, Screen.width, buttonHeight), timeString2, fontGS);
                break;
        }

        if (GUI.Button(new Rect(Screen.width - buttonWidth, bottomOffset, buttonWidth, buttonHeight), "", raceGS))
            LoadHangar();
        GUI.enabled = true;

        // Center image
        lerp = Mathf.Lerp(lerp, selectedTown, Time.deltaTime * 2);
        GUI.BeginGroup(new Rect(0, (Screen.height - townHeight) / 2, Screen.width, townHeight));
        for (int i = 0; i < towns.Length; i++)
        {
            // Image i sits (i - lerp) slots from centre, and each slot is one image width plus a
            // 30 pixel gap; with lerp at 1, image 1 is centred and image 0 sits one slot to the
            // left.
            Rect region = new Rect((Screen.width - townWidth) / 2 + (i - lerp) * (townWidth + 30), 0, townWidth, townHeight);
            GUI.DrawTexture(region, towns[i]);
        }
        GUI.EndGroup();

        // Optional spinner during loading
        if (loadingFlag)
        {
            // Dimm
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), dimmTexture);

            // Save current matrix
            Matrix4x4 prevMatrix = GUI.matrix;

            // Rotate around center pivot
            Vector2 pivot = new Vector2(Screen.width / 2, Screen.height / 2);
            GUIUtility.RotateAroundPivot(rotationAngle, pivot);

            // Draw texture around pivot
            Rect center = new Rect(Screen.width / 2 - 38, Screen.height / 2 - 38, 76, 76);
            GUI.DrawTexture(center, spinnerTexture, ScaleMode.ScaleToFit);
            // The angle grows by one degree per OnGUI call, so the spin speed follows how often
            // OnGUI runs.
            rotationAngle++;

            // Restore the matrix
            GUI.matrix = prevMatrix;
        }
    }

    public virtual IEnumerator asyncLoadLevel(string level)
    {
        // Setting the flag first lets the following OnGUI calls show the dim overlay and spinner
        // while the coroutine waits on the load operation.
        loadingFlag = true;
        AsyncOperation async = Application.LoadLevelAsync(level);
        yield return async;
    }
	
    // Update is called once per frame
    public virtual void Update()
    {
        // Handle swipes and taps
        if (Input.touchCount > 0)
        {
            // A touch moving sideways in the middle half of the screen height switches town; the
            // switch happens on Moved, and with two towns either direction toggles.
            if (Input.GetTouch(0).phase == TouchPhase.Moved && touchFlag)
                if (Input.GetTouch(0).position.y > Screen.height * .25f && Input.GetTouch(0).position.y < Screen.height * .75f)
                {
                    // Cleared so that this touch switches town only once and its ending is not
                    // taken as a tap.
                    touchFlag = false;
                    Vector2 delta_position = Input.GetTouch(0).deltaPosition;
                    if (delta_position.x > 0)
                    {
                        switch (selectedTown)
                        {
                            case 0:
                                Forward();
                                break;
                            case 1:
                                Back();
                                break;
                        }
                    }
                    else if (delta_position.x < 0)
                    {
                        switch (selectedTown)
                        {
                            case 0:
                                Forward();
                                break;
                            case 1:
                                Back();
                                break;
                        }
                    }
                    // Returning skips the end-of-touch check for this frame.
                    return;
                }
            // Touch ending
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                // A tap loads the hangar only if the touch never swiped and it ends inside the
                // central box, a quarter to three quarters of the screen in both axes.
                if (touchFlag)
                    if (Input.GetTouch(0).position.x > Screen.width * .25f && Input.GetTouch(0).position.x < Screen.width * .75f)
                        if (Input.GetTouch(0).position.y > Screen.height * .25f && Input.GetTouch(0).position.y < Screen.height * .75f)
                            LoadHangar();
                // Reset for the next touch, whether or not this one loaded.
                touchFlag = true;
            }
        }
    }

    public virtual void Forward()
    {
        selectedTown++;
    }
    public virtual void Back()
    {
        selectedTown--;
    }

    public virtual void LoadHangar()
    {
        // Load first level
        switch (selectedTown)
        {
            // Only town 1 can be raced, and its name is saved to PlayerPrefs before loading; for
            // the locked town 0 nothing is saved or loaded.
            case 1:
                PlayerPrefs.SetString("selectedTown", "Zadar");
                StartCoroutine(asyncLoadLevel("Hangar"));
                break;
        }
    }
}
