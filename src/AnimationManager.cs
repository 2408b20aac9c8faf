using UnityEngine;

/// <summary>
/// Flies the AR object in from entranceOffset (local space) to where it stands.
/// </summary>
public class AnimationManager : MonoBehaviour {

	public Vector3 entranceOffset;
	public float entranceTime = 1f;

	public void AREntrance() {
		iTween.MoveFrom(gameObject, iTween.Hash("position", transform.localPosition + entranceOffset,
			"time", entranceTime,
			"islocal", true));
	}
}
