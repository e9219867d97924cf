/*
 * Start parses the figures text asset into shared static arrays and sets the time scale to 1. Each
 * line holds a position, a rotation and a figure field separated by tabs, the format FileSaveTest
 * appends. Index i of position, rotation and tutorialFigures describes the same line.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class FileRead : MonoBehaviour {
		
	[System.NonSerialized]
	public static Vector3[] position;	
	
	[System.NonSerialized]
	public static Quaternion[] rotation;	
	
	public TextAsset figures;
	
	[System.NonSerialized]
	public static int counter;
	
	[System.NonSerialized]
	public static string[] tutorialFigures;
	
	public virtual void  Start (){
		Read();
		Time.timeScale = 1.0f;
	}
	
	public virtual void  Read (){
		var tutorialData = figures.text.Split('\n');
		position = new Vector3[tutorialData.Length];
		rotation = new Quaternion[tutorialData.Length];
		tutorialFigures = new string[tutorialData.Length];
		
		// Skips the last split piece, which is empty after a trailing newline; its slots keep
		// default values.
		for(var i = 0; i < tutorialData.Length-1; i=i+1){
			var dataSplit = tutorialData[i].Split('\t');
			position[i] = parseVector3(dataSplit[0]);
			rotation[i] = parseQuaternion(dataSplit[1]);
			tutorialFigures[i] = dataSplit[2];
		}
	}
	
	public virtual Vector3 parseVector3 ( string sourceString  ){
		Vector3 vec3 = new Vector3();
		// Drops the first and last characters, the parentheses of Vector3.ToString, then splits on
		// commas, so text of the form (a, b, c) yields three values.
		string trimmedString = sourceString.Substring(1,sourceString.Length-2);
		string[] values = trimmedString.Split(',');
		vec3.x = UnityBuiltins.parseFloat(values[0]);
		vec3.y = UnityBuiltins.parseFloat(values[1]);
		vec3.z = UnityBuiltins.parseFloat(values[2]);
		return vec3;
	}
	
	public virtual Quaternion parseQuaternion ( string sourceString  ){
		Quaternion quat = new Quaternion();
		// Same stripping, but four values in x, y, z, w order.
		string trimmedString = sourceString.Substring(1,sourceString.Length-2);
		string[] values = trimmedString.Split(',');
		quat.x = UnityBuiltins.parseFloat(values[0]);
		quat.y = UnityBuiltins.parseFloat(values[1]);
		quat.z = UnityBuiltins.parseFloat(values[2]);
		quat.w = UnityBuiltins.parseFloat(values[3]);
		return quat;
	}
	
}
