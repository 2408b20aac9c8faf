/*
 * Collects the UINavDot children at Awake and keeps one of them checked, chosen either by
 * reference or by index.
 */
using UnityEngine;

public class UINav : MonoBehaviour {
	public int childCount { get; set; }
	private UINavDot[] navDots = new UINavDot[0];

	void Awake () {
		navDots = GetComponentsInChildren<UINavDot>();
		childCount = navDots.Length;
	}

	public void SetDotActive(UINavDot dot){
		foreach(UINavDot item in navDots){
			if(item != dot && item.isChecked){
				item.Deactivate();
			}
		}
		dot.Activate();
	}

	/// <summary>
	/// An index outside 0..childCount-1, such as -1, just deactivates every checked dot.
	/// </summary>
	public void SetDotActive (int index){
		for(int i = 0; i < childCount; i++){
			if(i == index){
				if(!navDots[i].isChecked){
					navDots[i].Activate();
				}
			}else{
				if(navDots[i].isChecked){
					navDots[i].Deactivate();
				}
			}
		}
	}
}
