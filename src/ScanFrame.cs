using UnityEngine;

/// <summary>
/// Sits on the scan-frame panel and shows it while the app waits for an image target.
/// </summary>
public class ScanFrame : MonoBehaviour {

	private static ScanFrame instance;

	public static ScanFrame Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType(typeof(ScanFrame)) as ScanFrame;
			}
			return instance;
		}
	}

	public void Show() {
		UIPanel panel = GetComponent<UIPanel>();
		panel.enabled = true;
		panel.alpha = 1f;
	}

	public void Hide() {
		UIPanel panel = GetComponent<UIPanel>();
		panel.alpha = 0f;
		panel.enabled = false;
	}
}
