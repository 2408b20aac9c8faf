/*
 * Opens, closes and toggles UIPanelAddon panels, either at once or animated with iTween, and draws
 * a debug button bar that fires tracking events. Start caches every CustomTrackableEventHandler
 * and UIPanelAddon in the scene, so the ID-based methods and the debug bar rely on Start having
 * run. A panel is treated as shown when it is enabled with alpha above zero, and as hidden when it
 * is disabled with alpha zero. The animated methods change alpha through iTween.ValueTo callbacks
 * and move the panel in the same call.
 */
using UnityEngine;

public class UIHelper : MonoBehaviour {
	private static UIHelper instance;
	CustomTrackableEventHandler[] allTrackables;
	UIPanelAddon[] allPanels;
	public bool debug = true;
	
	private UIHelper() {}

	/// <summary>
	/// On first access, looks up the first UIHelper in the scene and caches it. It returns null if
	/// none exists.
	/// </summary>
	public static UIHelper Instance {
		get {
			if(instance == null)
				instance = FindObjectOfType(typeof(UIHelper)) as UIHelper;
			return instance;
		}
	}

	void Start () {
		allTrackables = FindObjectsOfType(typeof(CustomTrackableEventHandler)) as CustomTrackableEventHandler[];
		allPanels = FindObjectsOfType(typeof(UIPanelAddon)) as UIPanelAddon[];

		// Panels that are not fully opaque at start count as hidden and are disabled. A panel at
		// alpha 0.5 would be switched off.
		foreach(UIPanelAddon panel in allPanels)
		{
			if(panel.alpha < 1)
				panel.enabled = false;
		}
	}
	
	void OnGUI() { //only relevant for debug testing
		// Draws one horizontal row: a button that loses every trackable, then one Find/Lose button
		// pair per trackable, labelled with its trackingID.
		if(debug){
			GUILayout.BeginHorizontal();
			if(GUILayout.Button("Lose All"))
			{
				foreach(CustomTrackableEventHandler trackable in allTrackables){
					trackable.TrackingLost();
				}
			}
			
			for(int i = 0; i < allTrackables.Length; i++)
			{
				GUILayout.BeginVertical();
				if(GUILayout.Button("Find " + allTrackables[i].trackingID)){
					allTrackables[i].TrackingFound();
				}
				if(GUILayout.Button("Lose " + allTrackables[i].trackingID)){
					allTrackables[i].TrackingLost();
				}
				GUILayout.EndVertical();
			}
			
			GUILayout.EndHorizontal();
		}
	}

	public void OpenPanel(UIPanelAddon panel){
		panel.enabled = true;
		panel.alpha = 1;
	}

	/// <summary>
	/// Opens only the first cached panel whose panelID matches. Later panels with the same ID are
	/// left as they are.
	/// </summary>
	public void OpenPanelByID(string id){
		foreach(UIPanelAddon panel in allPanels)
		{
			if(panel.panelID.Equals (id)){
				panel.enabled = true;
				panel.alpha = 1;
				break;
			}
		}
	}

	public void ClosePanel(UIPanelAddon panel){
		panel.alpha = 0;
		panel.enabled = false;
	}

	/// <summary>
	/// Mirrors OpenPanelByID: only the first match is closed, with alpha set to zero before the
	/// panel is disabled.
	/// </summary>
	public void ClosePanelByID(string id){
		foreach(UIPanelAddon panel in allPanels)
		{
			if(panel.panelID.Equals(id)){
				panel.alpha = 0;
				panel.enabled = false;
				break;
			}
		}
	}

	/// <summary>
	/// Any alpha above zero, even 0.1, counts as open and closes the panel. Zero or below opens it
	/// fully.
	/// </summary>
	public void TogglePanel(UIPanelAddon panel){
		if (panel.alpha > 0){
			panel.alpha = 0;
			panel.enabled = false;
		}else{
			panel.enabled = true;
			panel.alpha = 1;
		}
	}

	/// <summary>
	/// Opening enables the panel before fading in so the fade can be seen. Closing disables it only
	/// in oncomplete, after alpha has reached 0.
	/// </summary>
	public void TogglePanel(UIPanelAddon panel, AnimateHelper animHelper){
		if (panel.alpha <= 0){
			panel.enabled = true;
			iTween.ValueTo(this.gameObject, iTween.Hash(
				"from", 0, "to", 1, "time", animHelper.animateTime, 
				"onupdate", (System.Action<object>) (newVal =>
				{
					panel.alpha = (float)newVal;
				})
			));
		}else{
			iTween.ValueTo(this.gameObject, iTween.Hash(
				"from", 1, "to", 0, "time", animHelper.animateTime, 
				"onupdate", (System.Action<object>) (newVal =>
				{
					panel.alpha = (float)newVal;
				}),
				"oncomplete", (System.Action<object>) (newXVal =>
				{
					panel.enabled = false;
				})
			));
		}
	}

	/// <summary>
	/// Enables the panel and fades alpha from 0 to 1 over animateTime, while the switch below moves
	/// it according to animHelper.protocol.
	/// </summary>
	public void OpenPanel(UIPanelAddon panel, AnimateHelper animHelper){
		panel.enabled = true;

		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", 0, "to", 1, "time", animHelper.animateTime, 
			"onupdate", (System.Action<object>) (newVal =>
			{
				panel.alpha = (float)newVal;
			})
		));

		switch(animHelper.protocol) {
		// MoveFrom starts the panel at animDist on the axis keyed by direction's name, in local
		// space, and brings it back to its current position.
		case AnimateHelper.AnimProtocol.AnimateFrom:
			iTween.MoveFrom(panel.gameObject, iTween.Hash(
				animHelper.direction.ToString(), animHelper.animDist,
				"time", animHelper.animateTime,
				"easetype", animHelper.easeType,
				"islocal", true
			));
			break;
		case AnimateHelper.AnimProtocol.AnimateTo:
			// The local position is captured before the move so the oncomplete callback can snap
			// the panel back, leaving no lasting offset.
			Vector3 startPos = panel.transform.localPosition;
			iTween.MoveTo(panel.gameObject, iTween.Hash(
				animHelper.direction.ToString(), animHelper.animDist,
				"time", animHelper.animateTime,
				"easetype", animHelper.easeType,
				"islocal", true,
				"oncompletetarget", panel.gameObject,
				"oncomplete", (System.Action<object>) (x => {
								panel.gameObject.transform.localPosition = startPos;
				})
			));
			break;
		}
	}	

	/// <summary>
	/// Fades 1 to 0 and disables the panel only when the fade completes, so the move below plays
	/// while the panel is still visible.
	/// </summary>
	public void ClosePanel(UIPanelAddon panel, AnimateHelper animHelper){
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", 1, "to", 0, "time", animHelper.animateTime, 
			"onupdate", (System.Action<object>) (newVal =>
			{
				panel.alpha = (float)newVal;
			}),
			"oncomplete", (System.Action<object>) (newXVal =>
			{
				panel.enabled = false;
			})
		));

		switch(animHelper.protocol) {
		case AnimateHelper.AnimProtocol.AnimateFrom:
			iTween.MoveFrom(panel.gameObject, iTween.Hash(
				animHelper.direction.ToString(), animHelper.animDist,
				"time", animHelper.animateTime,
				"easetype", animHelper.easeType,
				"islocal", true
			));
			break;
		case AnimateHelper.AnimProtocol.AnimateTo:
			Vector3 startPos = panel.transform.localPosition;
			iTween.MoveTo(panel.gameObject, iTween.Hash(
				animHelper.direction.ToString(), animHelper.animDist,
				"time", animHelper.animateTime,
				"easetype", animHelper.easeType,
				"islocal", true,
				"oncompletetarget", panel.gameObject,
				"oncomplete", (System.Action<object>) (x => {
								panel.gameObject.transform.localPosition = startPos;
				})
			));
			break;
		}
	}	
}
