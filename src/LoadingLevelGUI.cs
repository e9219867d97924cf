/*
 * Its only method, Update, has an empty body.
 */
using UnityEngine;

[System.Serializable]
public class LoadingLevelGUI : MonoBehaviour {
	
	public virtual void  Update (){
	}
	
}
