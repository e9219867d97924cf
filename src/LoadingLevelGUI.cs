using UnityEngine;

[System.Serializable]
public class LoadingLevelGUI : MonoBehaviour {
	
	public LoadingLevelGUI (){
	}
	
	public virtual void  Update (){
	}
	
}
