/*
 * Bridges Unity to a Java share helper on Android. It forwards requests to save an image to the
 * camera roll, pick one from it, and share to Twitter, to Facebook or through a generic image
 * share. Results arrive as static events on CYTATECSocialAndroidCallback. While enabled, this
 * component listens, logs them, and shows a native alert for post success and failure. Access is
 * through the lazily found Instance.
 */
using UnityEngine;

public class CYTATECSocialAndroid : MonoBehaviour {
    
	private static CYTATECSocialAndroid instance;
	
    AndroidJavaClass socialJC;
    AndroidJavaClass unityJC;
    
    private CYTATECSocialAndroid(){}
    
    //Properties
	public static CYTATECSocialAndroid Instance{
		get {
			if(instance == null){
				instance = FindObjectOfType(typeof(CYTATECSocialAndroid)) as CYTATECSocialAndroid;
			}
			
			return instance;
		}
	}

	///Unity Functions
    void Awake () {
        // Both class handles are created once and reused, and every call below passes the current
        // activity, which is read fresh each time.
        unityJC = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        socialJC = new AndroidJavaClass("com.bravatec.sdk.ShareHelper");
    }
    
    //Helpers
    AndroidJavaObject GetCurrentActivity(){
        return unityJC.GetStatic<AndroidJavaObject>("currentActivity");
    }
	
	/// <summary>
	/// Subscribing on enable and unsubscribing on disable keeps handlers from piling up across
	/// enable cycles and stops callbacks while disabled.
	/// </summary>
	void OnEnable(){
		CYTATECSocialAndroidCallback.OnSocialFacebookPostSuccess += PostSuccess;
		CYTATECSocialAndroidCallback.OnSocialFacebookOpening += FacebookOpening;
		CYTATECSocialAndroidCallback.OnSocialFacebookOpened += FacebookOpened;
		CYTATECSocialAndroidCallback.OnSocialFacebookClosed += FacebookClosed;
		CYTATECSocialAndroidCallback.OnSocialFacebookPostFail += PostFail;
		CYTATECSocialAndroidCallback.OnSocialTwitterPostSuccess += TwitterSuccess;
		CYTATECSocialAndroidCallback.OnSocialTwitterPostFail += TwitterFail;
	}
	
	void OnDisable(){
		CYTATECSocialAndroidCallback.OnSocialFacebookPostSuccess -= PostSuccess;
		CYTATECSocialAndroidCallback.OnSocialFacebookOpening -= FacebookOpening;
		CYTATECSocialAndroidCallback.OnSocialFacebookOpened -= FacebookOpened;
		CYTATECSocialAndroidCallback.OnSocialFacebookClosed -= FacebookClosed;
		CYTATECSocialAndroidCallback.OnSocialFacebookPostFail -= PostFail;
		CYTATECSocialAndroidCallback.OnSocialTwitterPostSuccess -= TwitterSuccess;
		CYTATECSocialAndroidCallback.OnSocialTwitterPostFail -= TwitterFail;
	}
	
	/// <summary>
	/// The argument is unused; it is there to match the event's delegate signature.
	/// </summary>
	void TwitterSuccess(string empty){
		Debug.Log("Posted to twitter!");
		socialJC.CallStatic("showSimpleAlert", "Twitter Post", "Successful!", GetCurrentActivity());
	}
	
	void TwitterFail(string error){
		Debug.Log("Twitter login failed: " + error);
		socialJC.CallStatic("showSimpleAlert", "Twitter login failed", "Error: " + error, GetCurrentActivity());
	}
	
	//Handlers
	void PostSuccess(){
		Debug.Log("Post Successful!");
		socialJC.CallStatic("showSimpleAlert", "Post Success", "Facebook Post Successful!", GetCurrentActivity());
	}
	
	void FacebookOpening(){
		Debug.Log("Facebook Opening!");
	}

	void FacebookOpened(){
		Debug.Log("Facebook Opened!");
	}
	
	void FacebookClosed(){
		Debug.Log("Facebook Closed!");
	}
	
	void PostFail(string error){
		Debug.Log("Post Fail: " + error);
		socialJC.CallStatic("showSimpleAlert", "Post Failed", error, GetCurrentActivity());
	}
	
	/// <summary>
	/// These forward to static Java methods with the current activity as the first argument.
	/// </summary>
	public void SaveImageToCameraRoll(string path, string name, string desc)
    {
        socialJC.CallStatic("saveImageToCameraRoll", GetCurrentActivity(), path, name, desc);
    }
    
    public void ChooseImageFromCameraRoll()
    {
        socialJC.CallStatic("chooseImageFromCameraRoll", GetCurrentActivity());
    }

    public void ShareToTwitter(string message, string imgPath)
    {
        Debug.Log ("***-> Share Twitter Image Path - " + imgPath);
        socialJC.CallStatic("shareToTwitter", GetCurrentActivity(), message, imgPath);
    }

    public void ShareToFacebook(string message, string imagePath)
    {
        Debug.Log ("Share to facebook...");
        socialJC.CallStatic("shareToFacebook", GetCurrentActivity(), imagePath);

    }
    
    public void ShareToAndroid(string message, string imgPath)
    {
        socialJC.CallStatic("shareImage", GetCurrentActivity(), message, imgPath);
    }
    
}
