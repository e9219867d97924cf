/*
 * Keeps a single music player alive across scene loads: the first instance to run Start becomes
 * the static instance and persists, and later copies destroy themselves. Play and Stop act on that
 * instance's audio.
 */
using UnityEngine;

public class Music : MonoBehaviour {
	
	public static Music instance;
	// Use this for initialization
	public virtual void Start () {
		
		if(instance == null)
		{
			instance = this;
            // Music plays unless the "music" preference holds something other than "on".
            if (PlayerPrefs.GetString("music", "on") == "on")
                this.audio.Play();
			DontDestroyOnLoad(this.gameObject);
		
		}else
		{
			Destroy(this.gameObject);
		}
	}

    public static void Play()
    {
        // The instance field is set only in Start, so it is null until Start has run.
        Music.instance.audio.Play();
    }

    public static void Stop()
    {
        Music.instance.audio.Stop();
    }
	
}
