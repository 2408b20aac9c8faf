using UnityEngine;

/// <summary>
/// Each tap shows or hides the bat swarm and starts or stops its sound.
/// </summary>
public class SwarmButton : MonoBehaviour {

	public UIManager uiManager;
	public BatSpawner batSpawner;
	public bool isVisible = false;

	void OnClick() {
		isVisible = !isVisible;
		batSpawner.ToggleBatVisibility(isVisible);
		if (isVisible) {
			uiManager.PlaySwarmAmbientSound();
		}
		else {
			uiManager.StopSwarmAmbientSound();
		}
	}
}
