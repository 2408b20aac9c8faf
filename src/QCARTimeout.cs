using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Stops the camera after qcarTimeout seconds with no input and no tracked target, and restarts it
/// on the next input or tracking event.
/// </summary>
public class QCARTimeout : MonoBehaviour {
	
	private QCARBehaviour qcar;

	public bool enableTimeout = true;
	/// <summary>
	/// Counted in seconds, since the coroutine adds one per second.
	/// </summary>
	public int qcarTimeout = 60;
	public int currTimer {get; set;}
	
	private StateManager sm;
	private IEnumerable<TrackableBehaviour> activeTrackables;

	private bool isEnabled = true;
	
	void OnEnable(){
	    CustomTrackableEventHandler.OnTracking += OnTracking;
	}
	
	void OnDisable () {
	    CustomTrackableEventHandler.OnTracking -= OnTracking;
	}
	
	void OnTracking(CustomTrackableEventHandler.TrackingType type, CustomTrackableEventHandler trackable){
	    ResetTimerAndEnableQCAR();
	}
	
	// find the QCAR behaviour in the scene
	void Awake(){
		qcar = FindObjectOfType(typeof(QCARBehaviour)) as QCARBehaviour;
	}

	// Use this for initialization
	void Start () {
	    if(enableTimeout){
		    // sm is only set when the timeout is enabled; Update reads it under the same
		    // condition.
		    StartCoroutine(_QCARTimeout());
		    sm = TrackerManager.Instance.GetStateManager();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(enableTimeout)
		{
			// We have touched the screen, reset ths session
			if(Input.touchCount > 0)
				ResetTimerAndEnableQCAR();
			
			// We press a key on the keyboard, reset this session
			if(Input.anyKey)
				ResetTimerAndEnableQCAR();
			
			// Check for mouse look
			if(Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Mathf.Abs(Input.GetAxis("Mouse X")) > 0 || Mathf.Abs(Input.GetAxis("Mouse Y")) > 0)
			{
			    ResetTimerAndEnableQCAR();			    
			}
			
			// While a marker, image or multi target is tracked, the timer is reset every frame, so
			// the camera never times out during tracking.
			if(isEnabled){
			    activeTrackables = sm.GetActiveTrackableBehaviours();
			    foreach (TrackableBehaviour trackable in activeTrackables)
			    {
			        
			        //split up the types if we want to show separate panels for each
			        if (trackable is MarkerBehaviour)
			        {
			            ResetTimerAndEnableQCAR();
			            break;
			        }
			        else if (trackable is ImageTargetBehaviour)
			        {
			            ResetTimerAndEnableQCAR();
			            break;
			        }
			        else if (trackable is MultiTargetBehaviour)
			        {
			            ResetTimerAndEnableQCAR();
			            break;
			        }
			    }
			 }
		}
	}
	
	// Used to sometimes check if the application is idle, if the timer exceeds the timeout time, disable QCAR
	IEnumerator _QCARTimeout()
	{
		while(true)
		{
			currTimer++;
			// Equality, not greater-or-equal, so the disable and panel open happen once; the
			// counter keeps rising until reset.
			if(currTimer == qcarTimeout)
			{
				// Stop the application and disable the AR
				DisableQCAR();
				UIHelper.Instance.OpenPanelByID("QCARTimeout");
				Debug.LogWarning("QCAR has been disabled to save CPU cycles, tap or click to wake back up!");
			}
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	//Reset timer and open the qcar back up!
	public void ResetTimerAndEnableQCAR()
	{
		Debug.Log ("Resetting Timer");
		// Any reset sets the timer back to zero, so the idle count always restarts from nothing.
		if(currTimer > 0)
			currTimer = 0;
		
		// Restarting the camera and closing the panel happen only after a timeout, not on every
		// reset.
		if(isEnabled == false){
			
			UIHelper.Instance.ClosePanelByID("QCARTimeout");
			EnableQCAR();
			Debug.Log ("QCAR has been re-enabled!");
		}
	}

	// Enable qcar
	public void EnableQCAR(){
		// The camera is re-initialised in its current direction before starting, since it was
		// stopped, not paused.
		CameraDevice.Instance.Init(CameraDevice.Instance.GetCameraDirection());
		CameraDevice.Instance.Start();
		qcar.ResetClearBuffers();
		isEnabled = true;
	}

	// Stop the world and disable the qcar camera
	public void DisableQCAR(){
		CameraDevice.Instance.Stop();
		// Clears depth and colour to black so the last camera frame is not left on screen.
		GL.Clear(false, true, new Color(0, 0, 0, 1 ));// Clear the screen in the next draw
		isEnabled = false;
	}

}
