/*
 * Turns the share helper's result calls, each carrying one string, into static events. Each method
 * raises its matching event only when it has subscribers, so a result with no listener is dropped.
 * The Facebook success, opening, opened and closed events take no argument and discard the
 * message. The Facebook failure and both Twitter events pass the message on.
 */
using UnityEngine;

/// <summary>
/// Receives the Android share helper's results, sent by UnitySendMessage to the "SocialCallback"
/// object, and raises them as events.
/// </summary>
public class CYTATECSocialAndroidCallback : MonoBehaviour {

	public delegate void SocialEvent();
	public delegate void SocialMessageEvent(string message);

	/// <summary>
	/// The events are static, so subscribers receive results without holding a reference to this
	/// object.
	/// </summary>
	public static event SocialEvent OnSocialFacebookPostSuccess;
	public static event SocialEvent OnSocialFacebookOpening;
	public static event SocialEvent OnSocialFacebookOpened;
	public static event SocialEvent OnSocialFacebookClosed;
	public static event SocialMessageEvent OnSocialFacebookPostFail;
	public static event SocialMessageEvent OnSocialTwitterPostSuccess;
	public static event SocialMessageEvent OnSocialTwitterPostFail;

	/// <summary>
	/// message goes unused here, but every method keeps the same one-string parameter.
	/// </summary>
	public void SocialFacebookPostSuccess(string message) {
		if (OnSocialFacebookPostSuccess != null) OnSocialFacebookPostSuccess();
	}

	public void SocialFacebookOpening(string message) {
		if (OnSocialFacebookOpening != null) OnSocialFacebookOpening();
	}

	public void SocialFacebookOpened(string message) {
		if (OnSocialFacebookOpened != null) OnSocialFacebookOpened();
	}

	public void SocialFacebookClosed(string message) {
		if (OnSocialFacebookClosed != null) OnSocialFacebookClosed();
	}

	public void SocialFacebookPostFail(string message) {
		if (OnSocialFacebookPostFail != null) OnSocialFacebookPostFail(message);
	}

	public void SocialTwitterPostSuccess(string message) {
		if (OnSocialTwitterPostSuccess != null) OnSocialTwitterPostSuccess(message);
	}

	public void SocialTwitterPostFail(string message) {
		if (OnSocialTwitterPostFail != null) OnSocialTwitterPostFail(message);
	}
}
