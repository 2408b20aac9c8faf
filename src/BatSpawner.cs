/*
 * Spawns amountOfBats copies of batPrefab under imageTarget, or under this object when none is
 * assigned. It also fades the material alpha of every "bat"-tagged object in or out over one
 * second with iTween.
 */
using UnityEngine;

public class BatSpawner : MonoBehaviour {
	public Transform batPrefab;
	public int amountOfBats;
	public Transform imageTarget;

	// Use this for initialization
	void Start () {

		for(int i  = 0; i < amountOfBats; i++){
			Transform batInstance = (Transform) Instantiate(batPrefab);
            
			if(imageTarget){
				// Parenting happens before the bat's own Start runs, so spawn code that reads the
				// parent finds it set.
				batInstance.parent = imageTarget.transform;
			}else{
				batInstance.parent = transform;
			}
		}

	}

    public void ToggleBatVisibility(bool showHide) {
        Debug.Log("Setting bat visibility to: " + showHide);
        // Only active objects tagged "bat" are found.
        GameObject[] batsGroup = GameObject.FindGameObjectsWithTag("bat");
        foreach (GameObject b in batsGroup) {
            if (showHide) {
                FadeIn(b);
            }
            else {
                FadeOut(b);
            }
        }
    }

    public void FadeIn(GameObject t)
    {
        // Color is a struct, so col is a copy captured by the delegate: each update keeps the
        // original RGB and writes only the tweened alpha back.
        Color col = t.transform.renderer.material.color;
        Debug.Log("Fading bats IN");
            
        iTween.ValueTo(t, iTween.Hash("name","fadein","from", 0.0f, "to", 1.0f, "time", 1f,
            "easetype", "linear", "onupdatetarget", t, "onupdate", delegate(object newVal) {
                col.a = (float)newVal;
                t.renderer.material.color = col;
            })
        );
    }
     
	public void FadeOut(GameObject t)
	{
        Color col = t.transform.renderer.material.color;
        Debug.Log("Fading bats OUT");
    
        iTween.ValueTo(t, iTween.Hash("name","fadeout","from", 1.0f, "to", 0.0f, "time", 1f, 
            "easetype", "linear","onupdatetarget", t, "onupdate", delegate(object newVal) {
                col.a = (float)newVal;
                t.renderer.material.color = col;
            })
        );
	}
}
