/*
 * Extends the default trackable handler so that finding a target moves the app from scanning into
 * the AR experience, and losing every target moves it back. Static state shared by all instances
 * records the current and previous handler and the last tracking id. On each find it can move
 * content from the previous target to this one, and it raises the static OnTracking event, which
 * QCARTimeout and TrackingQueue subscribe to. The target's name then chooses the AR setup on
 * uiManager unless VR mode is on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CustomTrackableEventHandler : DefaultTrackableEventHandler
{
    public static event OnTrackingEvent OnTracking;
    public enum TrackingType { TrackableSame, TrackableChanged }

    public GameObject arBatman;
    public UIManager uiManager;
    public bool scanframeEnabled = false;
    
    public bool debug = false;
	
	public bool disableMeshRenderer = false;
    
    private StateManager stateManager;
    
    private List<UIPanelAddon> savedPanels = new List<UIPanelAddon>();
    private List<UIPanelAddon> scenePanels = new  List<UIPanelAddon>();
    
    public delegate void OnTrackingEvent(TrackingType type, CustomTrackableEventHandler newTrackable);

    public static bool moveChildren { get; set; }
    public static CustomTrackableEventHandler currentTrackable { get; set; }
    public static CustomTrackableEventHandler lastTrackable { get; set; }
    public int trackingID;
    public static int lastTrackingID;
    
    private bool hasLanded;

    void Awake()
    {
        // Only the handler with trackingID 0 collects the scene's UIPanelAddon objects that have
        // applyRestrictions set.
        if(trackingID == 0){
            //gets new references to the current ui panels, so we don't change values of something that will be destroyed
            
            scenePanels.Clear();
            UIPanelAddon[] tempPanels = FindObjectsOfType(typeof(UIPanelAddon)) as UIPanelAddon[];
            foreach (UIPanelAddon panel in tempPanels) {
                if(panel.applyRestrictions){
                    scenePanels.Add(panel);
                }
            }
        }
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
    }


    // Called when QCAR detects a trackable has been found
    protected override void OnTrackingFound()
    {
        
        // While scanframeEnabled is false, both found and lost events are ignored, including the
        // static bookkeeping.
        if(scanframeEnabled == false){
            return;
        }

        // The previous handler is saved before this one takes its place, and children move only
        // when switching between two different handlers.
        lastTrackable = currentTrackable;
        currentTrackable = this;
        if(moveChildren && lastTrackable != null && lastTrackable != currentTrackable){
            MoveTrackableChildren();
        }
        if(OnTracking != null){
            // lastTrackingID is compared before it is updated: ids 1 then 1 report TrackableSame,
            // and 1 then 2 report TrackableChanged; since the field starts at 0, a first find by
            // id 0 reports Same.
            OnTracking(trackingID == lastTrackingID ? TrackingType.TrackableSame : TrackingType.TrackableChanged, this);
        }
        lastTrackingID = trackingID;

        base.OnTrackingFound();
        
        ScanFrame.Instance.Hide();

        uiManager.ShowExperienceUI();

        //flies batman in for the AR object animation
        if(arBatman && !hasLanded){
        
            // hasLanded is per instance, so each handler plays the entrance only once.
            arBatman.GetComponent<AnimationManager>().AREntrance();
            hasLanded = true;
        
        }

        string trackableName = GetComponent<TrackableBehaviour>().TrackableName;

        if(trackableName.Equals("BatPanel") && !uiManager.isVRMode)
        {
            Debug.Log("Selfie Batman!");
            uiManager.SetupForARSelfieBatman();
        }

        if(trackableName.Equals("BatBoard") && !uiManager.isVRMode){
            Debug.Log ("Regular Batman!");
            uiManager.SetupForARBatman();
        }
        
    }


    //Called when QCAR detects a trackable has been lost.
    protected override void OnTrackingLost()
    {
        if(scanframeEnabled == false){
            return;
        }
        
        base.OnTrackingLost();
        
        //stop ambient sounds
        Debug.Log("ontrackinglost:Stopping Ambient Sounds");
        if(!uiManager.isVRMode){
            uiManager.StopAmbientSounds();
        }

        stateManager = TrackerManager.Instance.GetStateManager();
        IEnumerable<TrackableBehaviour> activeTrackables = stateManager.GetActiveTrackableBehaviours();
        
        // The enumerable gives no count, so it is walked to count the active trackables.
        int activeTrackableCount = 0;
        
        foreach(TrackableBehaviour t in activeTrackables){
            activeTrackableCount ++;
        }
        
        //if no more trackables are being tracked, prompt to find target again
        if(activeTrackableCount == 0 && scanframeEnabled){
            uiManager.HideExperienceUI();
            ScanFrame.Instance.Show();
            // With currentTrackable cleared, the next find has no previous handler, so nothing is
            // moved then.
            currentTrackable = null;
        }

    }
    
    //Moves all children
    private void MoveTrackableChildren()
    {
        if (debug)
            Debug.Log("Moved all children to the new trackable");

        // Children are copied to a list first, because reparenting while enumerating the transform
        // would change the collection being walked.
        List<Transform> children = new List<Transform>();
        foreach (Transform child in lastTrackable.transform)
            children.Add(child);

        foreach (Transform child in children)
        {
            child.parent = currentTrackable.transform;
            child.localPosition = Vector3.zero;
        }

        // Turns renderers and colliders under the new target back on so the moved children show
        // and respond.
        currentTrackable.Refresh();
    }

    //meant for the previously attached CustomTrackableEventHandler script, useful when assigning it new targets
    public void Refresh()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        Collider[] colliders = GetComponentsInChildren<Collider>();
        
        foreach (Renderer r in renderers)
            r.enabled = true;
        foreach (Collider c in colliders)
            c.enabled = true;
    }
    
    //used to issue trackingLost and found events
    public void TrackingFound(){
        // These wrappers let other scripts raise the protected handlers, which still honour
        // scanframeEnabled.
        OnTrackingFound();
    }
    
    public void TrackingLost(){
        OnTrackingLost();
    }
    
    
    public void EnableScanframe(){
        scanframeEnabled = true;
        Debug.Log("Scan frame now enabled");
    }
    
    public void DisableScanframe(){
        scanframeEnabled = false;
        Debug.Log("Scan frame DISabled");
    }

}
