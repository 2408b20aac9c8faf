using UnityEngine;

/// <summary>
/// The iOS side's receiver on the "SocialCallback" object; one per scene.
/// </summary>
public class CYTATECSocialiOSCallback : MonoBehaviour {

	private static CYTATECSocialiOSCallback instance;

	public static CYTATECSocialiOSCallback Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType(typeof(CYTATECSocialiOSCallback)) as CYTATECSocialiOSCallback;
			}
			return instance;
		}
	}
}
