/*
 * Extends NGUI's UIPanel with serialized behaviour flags and a panelID, plus static lookups by ID
 * over one panel list shared by all instances. The first Awake fills that list from the scene.
 * ResetPanelsList clears it so that the next Awake rebuilds it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIPanelAddon : UIPanel {
	[SerializeField] public bool restrictTracking = false;
	[SerializeField] public bool pauseTimeScale = false;
	[SerializeField] public bool pauseAudioSources = false;
	[SerializeField] public bool pauseAnimations = false;
	[SerializeField] public bool canBeInvisible = true;
	[SerializeField] public bool canShowScanFrame = true;
	[SerializeField] public bool applyRestrictions = true;
	[SerializeField] public string panelID = string.Empty;
	
	private static UIPanelAddon[] panels { get; set; }

	protected override void Awake() {
		base.Awake ();
		if(panels == null) {
			panels = FindObjectsOfType(typeof(UIPanelAddon)) as UIPanelAddon[];
		}
	}

	/// <summary>
	/// Returns the first panel with this ID whose alpha is above zero, or null. A hidden panel is
	/// passed over in favour of a later visible one with the same ID.
	/// </summary>
	public static UIPanelAddon IsPanelVisibleByID(string id){
		foreach(UIPanelAddon panel in panels){
			if(panel.panelID == id){
				if(panel.alpha > 0){
					return panel;
				}
			}
		}

		return null;
	}

	public static UIPanelAddon GetPanelByID(string id) {
		foreach(UIPanelAddon panel in panels){
			if(panel.panelID == id)
				return panel;
		}
		return null;
	}

	public static void ResetPanelsList(){
		panels = null;
	}
}
