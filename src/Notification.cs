/*
 * Shows a message on a panel with two value tweens that start together. One raises the panel's
 * alpha from 0 to 1 over animateTime; the other waits animateTime + delay, then lowers it back
 * over animateTime.
 */
using UnityEngine;

/// <summary>
/// A toast: the message fades in over animateTime, stays delay seconds and fades out.
/// </summary>
public class Notification : MonoBehaviour {

	private static Notification instance;
	public UIPanel panel;
	public UILabel label;

	public static Notification Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType(typeof(Notification)) as Notification;
			}
			return instance;
		}
	}

	public void ShowNotification(string message, float animateTime, float delay) {
		label.text = message;
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", animateTime, "onupdate", delegate(object newVal)
			{
				panel.alpha = (float)newVal;
			}));
		// With animateTime 0.5 and delay 1, the message fades in until 0.5 s, holds until 1.5 s
		// and is gone at 2 s.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", animateTime, "delay", animateTime + delay, "onupdate", delegate(object newVal)
			{
				panel.alpha = (float)newVal;
			}));
	}
}
