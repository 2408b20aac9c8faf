/*
 * Clicking this object asks the linked UIManager to switch into VR mode.
 */
using UnityEngine;

public class VRModeButton : MonoBehaviour {

    public UIManager uiManager;

    void OnClick()
    {
        uiManager.ConfigVRMode(true);
    }
}
