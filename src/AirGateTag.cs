/*
 * Any trigger entry retags a Next gate as Pass, then calls Next on the Track taken from
 * trackObject.
 */
using UnityEngine;

[System.Serializable]
public class AirGateTag : MonoBehaviour {
		
		
	
	public GameObject trackObject;
	
	private Track track;
	
	public virtual void  Start (){
		track = (Track)trackObject.GetComponent(typeof(Track));
	}
		
	public virtual void  OnTriggerEnter ( Collider other  ){
		if(gameObject.CompareTag("Next")){
			gameObject.tag = "Pass";
		}
		track.Next();
	}
	
}
