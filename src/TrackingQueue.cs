using UnityEngine;
using System.Collections.Generic;

//This class is meant to be used to queue messages when the app is trying to find a trackable
//This way, objects are able to start out hidden and appear once a trackable is found.

public class TrackingQueue : ScriptableObject {
	private static TrackingQueue instance ;

	private MessageQueue sendMessageQueue;
	private List<UIPanelAddon> openPanelsQueue = new List<UIPanelAddon>();
	
	/// <summary>
	/// The private constructor points callers to Instance; it is created lazily through
	/// CreateInstance.
	/// </summary>
	private TrackingQueue(){}

	public static TrackingQueue Instance{
		get {
			if(instance == null){
				instance = ScriptableObject.CreateInstance(typeof(TrackingQueue)) as TrackingQueue;
			}
			
			return instance;
		}
	}

	//called when the app finds a trackable, will send messages and open panels if queued
	void OnTracking (CustomTrackableEventHandler.TrackingType type, CustomTrackableEventHandler sender){
	    foreach (UIPanelAddon panel in openPanelsQueue){
	        panel.enabled = true;
	        panel.alpha = 1;
	    }
	    
	    if(sendMessageQueue != null){
	        // DontRequireReceiver means a missing method is silently ignored.
	        sendMessageQueue.mono.SendMessage(sendMessageQueue.method, SendMessageOptions.DontRequireReceiver);
	    }
	    
        sendMessageQueue = null;
        openPanelsQueue.Clear();
        CustomTrackableEventHandler.OnTracking -= OnTracking;
	}
	
	//adds panels to open once a target is found
	public void AddPanelsToOpenQueue(UIPanelAddon[] panels){
	    openPanelsQueue.AddRange (panels);
	    // Removed first, so repeated calls before a tracking event register the handler once.
	    CustomTrackableEventHandler.OnTracking -= OnTracking;
	    CustomTrackableEventHandler.OnTracking += OnTracking;
	}
	
	
	public void ClearAllPanels(){
	    openPanelsQueue.Clear();
	}
	
	
	//sets what sendMessage to call once a target is found
	public void AddMessageToSendMessageQueue(MessageQueue mq){
	    // Only one message is held; a later call replaces the earlier one.
	    sendMessageQueue = mq;
	    CustomTrackableEventHandler.OnTracking -= OnTracking;
	    CustomTrackableEventHandler.OnTracking += OnTracking;
	}
	
	
	
	
}
