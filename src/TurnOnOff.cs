using UnityEngine;

[System.Serializable]
public class TurnOnOff : MonoBehaviour {
	
	//for androidHelper
	AndroidJavaClass androidHelper;
	
	
	/// <summary>
	/// androidHelper is created only on Android, and every call through it is guarded by the same
	/// platform check; focus and destroy also wait for Start to have created it.
	/// </summary>
	public virtual void  Start() {
		
		//turing on ads
		if (Application.platform == RuntimePlatform.Android) {
			androidHelper = new AndroidJavaClass("com.talvidex.adriaairrace.UnityHelper");
			androidHelper.CallStatic("TurnOn");
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
			AdMob.Show();
		
		// The first refresh fires immediately and then repeats every 15 s for the life of this
		// object.
		InvokeRepeating("RefreshAd", 0f, 15f);
	}
	
	/// <summary>
	/// Ads are shown while the app has focus and hidden or torn down when it loses focus.
	/// </summary>
	public virtual void  OnApplicationFocus(bool focus) {
		if(Application.platform == RuntimePlatform.Android && androidHelper != null)
		{
			if(focus)
				androidHelper.CallStatic("TurnOn");
			else
				androidHelper.CallStatic("TurnOff");
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(focus)
				AdMob.Show();
			else
				AdMob.Destroy();
		}
	}
	
	//turning off ads
	public virtual void  OnDestroy() {
		if(Application.platform == RuntimePlatform.Android && androidHelper != null)
			androidHelper.CallStatic("TurnOff");
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
			AdMob.Destroy();
	}
	
	public virtual void  RefreshAd() {
		//Refresh Ad
		if(Application.platform == RuntimePlatform.Android)
			androidHelper.CallStatic("RefreshAd");
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
			AdMob.Refresh();
		
	}
}
