/*
 * Draws a login screen with immediate-mode GUI and scales its layout against a 640-pixel reference
 * height worked out once in Start, so Start must run before the scaled sizes and fonts apply. Each
 * OnGUI pass reads the two text fields back into username and password, and its three buttons
 * start coroutines that either load another scene or send the credentials. Login and
 * asyncLoadLevel set loadingFlag, which OnGUI reads to draw a dimmed overlay and a spinning
 * texture. Login sets incorrectFlag, which shows a failure message.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;

[ExecuteInEditMode]
public class LoginForm : MonoBehaviour
{

    public GUIStyle textBox1, textBox2, bigText, warningText, back, register, login;

    /// <summary>
    /// Sizes are in reference pixels for a 640-high screen; Start multiplies each by k once, so
    /// running Start a second time would scale them twice.
    /// </summary>
    private float buttonWidth = 235, buttonHeight = 56, middleButton = 260;
    private float bottomOffset = 505, topOffset = 120, topHeight = 140;

    /// <summary>
    /// For example, a 960-pixel-high screen gives k = 1.5, so the 32-point fonts become 48 and the
    /// 56-high buttons become 84.
    /// </summary>
    private float k;

    private string username = System.String.Empty, password = System.String.Empty;

    private bool loadingFlag = false;
    /// <summary>
    /// This grows by one degree per OnGUI call, so the spinner's speed follows how often OnGUI runs
    /// rather than elapsed time.
    /// </summary>
    private float rotationAngle = 0f;
    public Texture spinnerTexture, dimmTexture;

    private bool incorrectFlag = false;

    public virtual void Start()
    {

        k = Screen.height / 640.0f;

        bigText.font = Fonts.getFont((int)(32 * k));

        textBox1.font = Fonts.getFont((int)(32 * k));
        textBox2.font = Fonts.getFont((int)(32 * k));

        warningText.font = Fonts.getFont((int)(28 * k));

        buttonHeight *= k; buttonWidth *= k;
        middleButton *= k;
        bottomOffset *= k;
        topOffset *= k;
        topHeight *= k;

    }

    public virtual void OnGUI()
    {

        //Create a group for input
        GUI.BeginGroup(new Rect(0, topOffset, Screen.width, topHeight));

        //Label 1
        GUI.Label(new Rect(0.2f, 0, Screen.width * 0.4f, topHeight / 2), "Username", bigText);

        //Label 2
        GUI.Label(new Rect(0, topHeight / 2, Screen.width * 0.4f, topHeight / 2), "Password", bigText);

        //Input 1
        username = GUI.TextField(new Rect(Screen.width * 0.4f, 0, textBox1.normal.background.width * k, textBox1.normal.background.height * k), username, textBox1);

        //Input 2
        password = GUI.PasswordField(new Rect(Screen.width * 0.4f, topHeight / 2, textBox2.normal.background.width * k, textBox2.normal.background.height * k), password, '*', textBox2);

        // Rects inside the group are relative to its origin at topOffset, so the fields and labels
        // move together with it.
        GUI.EndGroup();

        if (GUI.Button(new Rect(0, bottomOffset, buttonWidth, buttonHeight), System.String.Empty, back))
            StartCoroutine(asyncLoadLevel("MainMenu"));

        if (GUI.Button(new Rect((Screen.width - middleButton) / 2, bottomOffset, middleButton, buttonHeight), System.String.Empty, register))
            StartCoroutine(asyncLoadLevel("Registration"));

        if (GUI.Button(new Rect(Screen.width - buttonWidth, bottomOffset, buttonWidth, buttonHeight), System.String.Empty, login))
            StartCoroutine(Login());

        //Text Up
        GUI.Label(new Rect(0, 0, Screen.width, 50 * k), "Login to play the tournament!", warningText);

        if (incorrectFlag)
            GUI.Label(new Rect(0, 64 * k, Screen.width, 50 * k), "Incorrect Username or Password", warningText);

        //Text Down
        GUI.Label(new Rect(0, Screen.height - 50 * k, Screen.width, 50 * k), "Don't have an account? Register!", warningText);

        // The overlay is drawn after everything else so it covers the whole screen.
        if (loadingFlag)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), dimmTexture);
            // RotateAroundPivot changes GUI.matrix, and restoring the saved matrix keeps the
            // rotation from tilting GUI drawn later.
            Matrix4x4 savedMatrix = GUI.matrix;
            Vector2 pivot = new Vector2(Screen.width / 2, Screen.height / 2);
            GUIUtility.RotateAroundPivot(rotationAngle, pivot);
            // The spinner is a fixed 76-pixel square centred on the screen and is not scaled by k.
            Rect rect = new Rect(Screen.width / 2 - 38, Screen.height / 2 - 38, 76, 76);
            GUI.DrawTexture(rect, spinnerTexture, ScaleMode.ScaleToFit);
            rotationAngle += 1;
            GUI.matrix = savedMatrix;
        }

    }

    public virtual IEnumerator Login()
    {
        string login_url = "http://www.game-portal.example/game/login.php?username=" + WWW.EscapeURL(username);
        WWWForm form = new WWWForm();
        form.AddField("name", "value");
        form.AddField("password", password);

        Hashtable headers = form.headers;
        byte[] rawData = form.data;

        // A Basic credential is the ASCII text "user:password" encoded as Base64.
        headers["Authorization"] = "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("<auth-user>" + ":" + "<auth-password>"));

        WWW download = new WWW(login_url, rawData, headers);

        loadingFlag = true;
        // The coroutine pauses here until the request finishes, and the overlay shows for that
        // whole wait.
        yield return download;
        loadingFlag = false;

        // On a network error incorrectFlag is left as it was, so no credential message appears.
        if (!System.String.IsNullOrEmpty(download.error))
        {
            Debug.Log("Error downloading: " + download.error);
            yield break;
        }

        Debug.Log(download.text);

        // Success depends only on the response body starting with this marker; any other body,
        // including an empty one, counts as wrong credentials.
        if (download.text.StartsWith("<login ok>"))
        {

            incorrectFlag = false;

            // The name is stored under the "username" key, which MainMenu reads on start.
            PlayerPrefs.SetString("username", username);
            StartCoroutine(asyncLoadLevel("MainMenu"));

        }
        else
        {
            incorrectFlag = true;
        }
    }

    public virtual IEnumerator asyncLoadLevel(string level)
    {
        // The flag is not cleared, so the overlay stays until the new scene replaces this one.
        loadingFlag = true;
        AsyncOperation async = Application.LoadLevelAsync(level);
        yield return async;
    }

}
