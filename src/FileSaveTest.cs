/*
 * Start bumps a PlayerPrefs counter to pick a new file name. Every physics step while
 * StartRecording.flag is set then appends one line of position, rotation and Track.figureActive.
 */
using UnityEngine;


[System.Serializable]
public class FileSaveTest : MonoBehaviour {
	
	public int count;
	
	public virtual void  Start (){
		count = PlayerPrefs.GetInt("count",0);
		count = count + 1;
		PlayerPrefs.SetInt("count",count);
		
		print(Application.persistentDataPath+"/test"+count+".txt");
	}
	
	public virtual void  Save (){
		System.IO.File.AppendAllText(Application.persistentDataPath+"/test"+count+".txt", transform.position.ToString("e")+"\t"+transform.rotation.ToString("e")+"\t"+Track.figureActive+"\n",System.Text.Encoding.UTF8);
	}
	
	public virtual void  FixedUpdate (){
		if(StartRecording.flag)
			Save();
	}
	
}
