using UnityEngine;

/// <summary>
/// A busy panel with a line of text, shown while a screenshot is processed.
/// </summary>
public class Activity : MonoBehaviour {

	private static Activity instance;
	public UIPanel panel;
	public UILabel label;

	public static Activity Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType(typeof(Activity)) as Activity;
			}
			return instance;
		}
	}

	public void Show(string text) {
		label.text = text;
		panel.alpha = 1f;
	}

	public void Hide() {
		panel.alpha = 0f;
	}
}
