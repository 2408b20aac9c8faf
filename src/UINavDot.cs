/*
 * A navigation dot whose checkmark sprite fades in over 0.25 seconds on Activate and fades out on
 * Deactivate. isChecked exposes the state read-only.
 */
using UnityEngine;

public class UINavDot : MonoBehaviour {
	const float fadeTime = 0.25f;
	public UISprite checkmark;
	public bool startChecked = false;

	public bool isChecked {
		get { return _isChecked; }
	}
	bool _isChecked { get; set; }

	void Awake () {
		// Unless startChecked, the dot is deactivated, fading its checkmark out. A startChecked
		// dot is only marked checked and keeps its sprite's current alpha.
		if(!startChecked)
		Deactivate();
		else
			_isChecked = true;
	}

	public void Activate()
	{
		_isChecked = true;
		if(checkmark)
		{
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", 0, "to", 1, "time", fadeTime, 
			"onupdate", (System.Action<object>) (newVal =>
			{
				checkmark.alpha = (float)newVal;
			})
		));
		}else{
			Debug.Log ("You need to assign a 'checkbox' sprite!");
		}
	}

	public void Deactivate()
	{
		_isChecked = false;
		if(checkmark)
		{
			iTween.ValueTo(this.gameObject, iTween.Hash(
				"from", 1, "to", 0, "time", fadeTime, 
				"onupdate", (System.Action<object>) (newVal =>
				{
					checkmark.alpha = (float)newVal;
				})
			));
		}else{
			Debug.Log("You need to assign a 'checkbox' sprite!");
		}
	}
}
