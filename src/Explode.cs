/*
 * DisableRender hides this object and its children by disabling every Renderer found.
 */
using UnityEngine;

[System.Serializable]
public class Explode : MonoBehaviour {
	
	
	public GameObject explosion;
	
	public virtual void  Update (){
	}
	
	public virtual void  DisableRender (){
		var renders = GetComponentsInChildren(typeof(Renderer));
		foreach(Renderer r in renders)
			r.enabled = false;
	}
	
}
