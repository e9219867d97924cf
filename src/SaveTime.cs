using UnityEngine;
using System;

[System.Serializable]
public class SaveTime : MonoBehaviour
{
	// Use this for initialization
	public virtual void Start ()
	{
		// Loading the Zadar scene resets both stored times to zero.
		if (Application.loadedLevelName == "Zadar") {
			PlayerPrefs.SetFloat ("Zadar", 0);
			PlayerPrefs.SetFloat ("Zagreb", 0);
		}
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
	}
}
