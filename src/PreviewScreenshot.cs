using UnityEngine;

/// <summary>
/// Sits on the preview panel, which holds the Accept and Reject buttons, and shows the last
/// screenshot on its texture.
/// </summary>
public class PreviewScreenshot : MonoBehaviour {

	private static PreviewScreenshot instance;
	public UITexture preview;

	public static PreviewScreenshot Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType(typeof(PreviewScreenshot)) as PreviewScreenshot;
			}
			return instance;
		}
	}

	public void SetTexture() {
		preview.mainTexture = Screenshot.Instance.screenshot;
		UIHelper.Instance.OpenPanel(GetComponent<UIPanelAddon>());
	}
}
