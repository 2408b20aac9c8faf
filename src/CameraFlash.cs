using UnityEngine;

/// <summary>
/// A white overlay that fades from full to nothing over flashSpeed seconds when a photo is taken.
/// </summary>
public class CameraFlash : MonoBehaviour {

	public static float flashSpeed = 0.3f;
	public UIWidget overlay;

	public void Flash() {
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", flashSpeed, "onupdate", delegate(object newVal)
			{
				overlay.alpha = (float)newVal;
			}));
	}
}
