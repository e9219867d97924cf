/*
 * Drives the engine audio from Global.throttle: reaching 100 plays a start clip followed by a
 * looping engine, while any other change plays a stop clip. Pitch follows throttle, and
 * Global.crashFlag plays a crash sound once and then stops all further handling.
 */
using UnityEngine;
using System;

[Serializable]
public class SoundEffects : MonoBehaviour {
	public AudioClip startEngine, stopEngine, engine, crashSound;
	int previous;
	bool running;
	bool crash;
	public virtual void Start ()
    {
        // Resets the shared throttle to 0 as well, so the first Update sees no change.
        previous = (int)(Global.throttle = 0);
		running = false;
        crash = false;
	}

    // Update is called once per frame
    public virtual void Update()
    {
        if (!crash)
        {
            // The crash latch makes the crash sound play once; after it, Update does nothing.
            if (Global.crashFlag)
            {
                audio.Stop();
                audio.PlayOneShot(crashSound);
                crash = true;
            }
            else
            {
                // Throttle 0 gives pitch 0.5, 50 gives 1.0 and 100 gives 1.5.
                audio.pitch = Mathf.Lerp(0.5f, 1.5f, Global.throttle / 100.0f);
                
                // Once the non-looping start clip finishes while still running, the engine clip
                // takes over on loop.
                if (!audio.isPlaying && running)
                {
                    audio.clip = engine;
                    audio.Play();
                    audio.loop = true;
                }

                if (Global.throttle != previous)
                {
                    previous = (int)Global.throttle;
                    if (Global.throttle == 100)
                    {
                        running = true;
                        playStartEngine();
                    }
                    else
                    {
                        running = false;
                        playStopEngine();
                    }
                }
            }
        }
	}

    public virtual void playStartEngine()
    {
        audio.clip = startEngine;
        audio.loop = false;
        audio.Play();
    }

    public virtual void playStopEngine()
    {
        audio.Stop();
        audio.PlayOneShot(stopEngine);
    }

    public virtual void turnOnSound()
    {
        audio.volume = 1;
    }

    public virtual void turnOffSound()
    {
        audio.volume = 0;
    }
}
