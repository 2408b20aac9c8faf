using UnityEngine;

/// <summary>
/// How a panel is animated when it opens or closes. direction is the axis of pos's largest
/// component; its name is the iTween key for that axis.
/// </summary>
public class AnimateHelper {

	public enum AnimProtocol { AnimateTo, AnimateFrom }
	public enum Direction { x, y, z }

	public float animateTime;
	public AnimProtocol protocol;
	public Vector3 pos;
	public Direction direction;
	public float animDist;
	public iTween.EaseType easeType;
	public float delay;

	public AnimateHelper(float animateTime, AnimProtocol protocol, Vector3 pos, float animDist, iTween.EaseType easeType, float delay) {
		this.animateTime = animateTime;
		this.protocol = protocol;
		this.pos = pos;
		this.animDist = animDist;
		this.easeType = easeType;
		this.delay = delay;

		float x = Mathf.Abs(pos.x), y = Mathf.Abs(pos.y), z = Mathf.Abs(pos.z);
		if (x >= y && x >= z) {
			direction = Direction.x;
		}
		else if (y >= z) {
			direction = Direction.y;
		}
		else {
			direction = Direction.z;
		}
	}
}
