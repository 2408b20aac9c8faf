using UnityEngine;

/// <summary>
/// Fades a full-screen overlay in, then loads the level.
/// </summary>
public class LevelLoadFade : MonoBehaviour {

	public UIWidget overlay;

	public void FadeAndLoadLevel(string level, float fadeSeconds) {
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", fadeSeconds, "onupdate", delegate(object newVal)
			{
				overlay.alpha = (float)newVal;
			}, "oncomplete", delegate(object z)
			{
				Application.LoadLevel(level);
			}));
	}
}
