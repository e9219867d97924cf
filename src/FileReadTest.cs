/*
 * Start reads the recording test<fileNo>.txt from the persistent data path and parses each
 * tab-separated line into shared static position, rotation and figure arrays, in the format
 * FileSaveTest appends.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class FileReadTest : MonoBehaviour {
		
	[System.NonSerialized]
	public static Vector3[] position;	
	
	[System.NonSerialized]
	public static Quaternion[] rotation;
	
	
	public string fileNo;
	
	[System.NonSerialized]
	public static string[] tutorialFigures;
	
	public virtual void  Start (){
		Read();
	}
	
	public virtual void  Read (){
		// ReadAllLines drops line endings, so unlike FileRead every line is parsed, and a line
		// with fewer than three tab fields throws.
		var tutorialData = System.IO.File.ReadAllLines(Application.persistentDataPath + "/test" + fileNo + ".txt",System.Text.Encoding.UTF8);
		position = new Vector3[tutorialData.Length];
		rotation = new Quaternion[tutorialData.Length];
		tutorialFigures = new string[tutorialData.Length];
		
		for(var i = 0; i < tutorialData.Length; i=i+1){
			var dataSplit = tutorialData[i].Split('\t');
			position[i] = parseVector3(dataSplit[0]);
			rotation[i] = parseQuaternion(dataSplit[1]);
			tutorialFigures[i] = dataSplit[2];
		}
	}
	
	public virtual void  Update (){
	}
	
	public virtual Vector3 parseVector3 ( string sourceString  ){
		Vector3 vec3 = new Vector3();
		// Strips the surrounding parentheses, then splits on commas and parses each value with
		// parseFloat.
		string trimmedString = sourceString.Substring(1,sourceString.Length-2);
		string[] values = trimmedString.Split(',');
		vec3.x = UnityBuiltins.parseFloat(values[0]);
		vec3.y = UnityBuiltins.parseFloat(values[1]);
		vec3.z = UnityBuiltins.parseFloat(values[2]);
		return vec3;
	}
	
	public virtual Quaternion parseQuaternion ( string sourceString  ){
		Quaternion quat = new Quaternion();
		// The quaternion text has four values in x, y, z, w order, matching Quaternion.ToString.
		string trimmedString = sourceString.Substring(1,sourceString.Length-2);
		string[] values = trimmedString.Split(',');
		quat.x = UnityBuiltins.parseFloat(values[0]);
		quat.y = UnityBuiltins.parseFloat(values[1]);
		quat.z = UnityBuiltins.parseFloat(values[2]);
		quat.w = UnityBuiltins.parseFloat(values[3]);
		return quat;
	}
	
}
