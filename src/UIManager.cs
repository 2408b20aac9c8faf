/*
 * Switches the app between a VR scene and an AR camera scene, and runs the instruction and
 * tutorial panels shown between them. ConfigVRMode is the switch: it stores the mode in isVRMode,
 * unlocks the controls, and starts a coroutine that swaps the cameras, audio listeners, scene
 * objects, the QCARBehaviour and the ambient loops. The first AR request is instead routed through
 * the AR instruction and tutorial panels, whose last fade calls ConfigVRMode(false) again. Panel
 * changes are one-second iTween alpha tweens, and each step's continue button gets its collider
 * back only when its fade completes. LockUI and UnlockUI gate the experience controls, and the
 * flags isAREnabled, hasSeenARTut, firstTime and captureMode decide which branch later calls take.
 */
using UnityEngine;
using System.Collections;

public class UIManager : MonoBehaviour
{
    public iTween.EaseType easeTypes;
    public UIPanel backgroundPanel;
    public UIPanel appInstructionPanel;
    public UIPanel scanframePanel;
    public UIPanel experienceControlsPanel;
    public UIPanel arTutorialPanel;
    public UIPanel vrTutorialPanel;
    public UIButtonAddon arInstructionsButton;
    public UIButtonAddon vrInstructionsButton;
    public UIButtonAddon arTutorialButton;
    public UIButtonAddon vrTutorialButton;
    public UIButton arButton;
    public UIButton vrButton;
    public UIButton swarmButton;
    public UIButton batarangButton;
    public UIButton grapnelButton;
    public UIButton selfieButton;
    public UILabel swarmButtonInstructionsDescription;
    public UISprite swarmButtonInstructionsCallout;
    public UILabel selfieButtonInstructionsDescription;
    public UISprite selfieButtonInstructionsCallout;
    public UILabel selfieButtonLabel;
    
    public Camera vrCamera;
    public Camera arCamera;
    public Camera uiCamera;
    public GameObject arScene;
    public GameObject vrScene;
    public GameObject arBatman;
    public GameObject vrBatman;
    public AudioClip vrAmbientSound;
    public AudioClip arAmbientSound;
    public AudioClip batcloudAmbientSound;
    private AudioListener vrListener;
    private AudioListener arListener;
    public AudioSource batSwarmAudioSource;

    /// <summary>
    /// Set on the first AR request, so the AR instructions show once and later requests go straight
    /// to the AR scene.
    /// </summary>
    private bool hasSeenARTut = false;
    public bool isVRMode = true;
    /// <summary>
    /// Cleared only by DisableARMode; while false, requests to leave VR are ignored.
    /// </summary>
    private bool isAREnabled = true;
    /// <summary>
    /// True until the first _SetupForVRScene run, which skips the camera-direction check and then
    /// clears it.
    /// </summary>
    private bool firstTime = true;
    /// <summary>
    /// Read only by DisableScanframe and EnableScanframe, where it suppresses the TrackingFound and
    /// TrackingLost calls.
    /// </summary>
    private bool captureMode = false;
    /// <summary>
    /// Captured in Start so that each return to VR restores the starting rotation and field of
    /// view.
    /// </summary>
    private Vector3 initialVRBatmanRot;
    private float initialVRCamFOV;
    
    public void DisableARMode(string message) {
        Debug.Log("Got a call to disable AR");
        // Later ConfigVRMode(false) calls then keep VR mode, and UnlockUI keeps the AR button
        // disabled through this flag.
        isAREnabled = false;
        arButton.isEnabled = false;
    }
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }
    }
    void Start()
    {
        // The scene starts in VR, so the QCARBehaviour and the scan frames are off and only the VR
        // instructions button takes touches.
        EnableQCAR(false);
        DisableScanframe();

        arInstructionsButton.collider.enabled = false;
        vrInstructionsButton.collider.enabled = true;
        arTutorialButton.collider.enabled = false;
        vrTutorialButton.collider.enabled = false;
        
        swarmButtonInstructionsDescription.enabled = false;
        swarmButtonInstructionsCallout.enabled = false;
        swarmButton.gameObject.SetActive(false);
        
        selfieButtonInstructionsDescription.enabled = false;
        selfieButtonInstructionsCallout.enabled = false;
        selfieButton.gameObject.SetActive(false);
        selfieButtonLabel.text = "FRONT CAM";
        
        backgroundPanel.alpha = 1f;

        initialVRBatmanRot = vrBatman.transform.localEulerAngles;
        initialVRCamFOV = vrCamera.fieldOfView;

        vrListener = vrCamera.GetComponent<AudioListener>();
        // Each listener's object gets an AudioSource if it lacks one; the Play and Stop methods
        // below read these through listener.audio and expect them to exist.
        var vrAudiosource = vrListener.audio;
        if (vrAudiosource == null) {
            vrAudiosource = vrListener.gameObject.AddComponent<AudioSource>();
        }
        vrAudiosource.loop = true;
        vrAudiosource.clip = vrAmbientSound;

        arListener = arCamera.GetComponent<AudioListener>();
        var arAudiosource = arListener.audio;
        if (arAudiosource == null) {
            arAudiosource = arListener.gameObject.AddComponent<AudioSource>();
        }
        arAudiosource.loop = true;
        arAudiosource.clip = arAmbientSound;
        
        batSwarmAudioSource.loop = true;
        batSwarmAudioSource.clip = batcloudAmbientSound;

        // ConfigVRMode(true) unlocks the controls and defers its coroutine body to a later frame;
        // the LockUI after it leaves the controls locked until a later UnlockUI, such as the one
        // at the end of _vrTransitionOff.
        ConfigVRMode(true);
        LockUI();
    }

    public void EnableQCAR(bool state) {
        // Expects a QCARBehaviour in the scene; FindObjectOfType returns null otherwise.
        QCARBehaviour qcarBehaviour = FindObjectOfType<QCARBehaviour>();
        qcarBehaviour.enabled = state;
    }

    void SwitchToRearCam() {
        Debug.Log("Switching to Rear Cam");
                // Resets the selfie button label to the text Start gave it.
                selfieButtonLabel.text = "FRONT CAM";
               
		// This will stop the camera and deinitialize it
		CameraDevice.Instance.Stop();
		CameraDevice.Instance.Deinit();
            
		// Here we clear the background color, since we are going to re-initialize the
		// camera for the new camera direction, and the QCARBackgroundDrawer would hang with
		// a black screen, instead of recovering to the default clear color
		GL.Clear(false, true, new Color(0f, 0f, 0f, 1f));
            
		// Now we are ready to re-initialize the camera and select the new video mode
		CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_BACK);
		CameraDevice.Instance.SelectVideoMode(CameraDevice.CameraDeviceMode.MODE_DEFAULT);
            
		// All done, we may restart the camera stream now
		CameraDevice.Instance.Start();
    }

    private IEnumerator _SetupForVRScene() {
        // A zero-second wait pushes the body to a later frame, after the caller has returned; when
        // called from Start, this means LockUI has already run.
        yield return new WaitForSeconds(0);
        uiCamera.camera.enabled = true;
        // On later returns from AR, a front camera is first switched back to the rear one and
        // given 0.4 s before the QCARBehaviour is disabled.
        if (!firstTime && CameraDevice.Instance.GetCameraDirection() != CameraDevice.CameraDirection.CAMERA_BACK)  {
            SwitchToRearCam();
            yield return new WaitForSeconds(0.4f);
        }
        
        EnableQCAR(false);
        firstTime = false;
        DisableScanframe();
        swarmButton.gameObject.SetActive(false);
        selfieButton.gameObject.SetActive(false);
        selfieButtonInstructionsDescription.enabled = false;
        selfieButtonInstructionsCallout.enabled = false;

        arBatman.audio.mute = true;
        vrBatman.audio.mute = false;
        // Exactly one of the two listeners stays enabled: the one on the camera being shown.
        vrListener.enabled = true;
        arListener.enabled = false;

        vrBatman.transform.localEulerAngles = initialVRBatmanRot;
        vrCamera.fieldOfView = initialVRCamFOV;
        
        vrScene.SetActive(true);
        vrCamera.camera.enabled = true;
        arCamera.camera.enabled = false;

        Debug.Log("SetupForVRScene:Stopping Ambient Sounds");
        // All loops, the swarm loop included, are stopped before the VR loop starts.
        StopAmbientSounds();
        PlayVRAmbientSound();
    }

    private IEnumerator _SetupForARScene() {
        // The VR camera and scene are shut down before the QCARBehaviour and the AR camera come
        // on; the rear camera is reinitialised 0.4 s later, and the UI camera and scan frames
        // return after another 0.4 s.
        yield return new WaitForSeconds(0);
        swarmButton.gameObject.SetActive(true);

        arBatman.audio.mute = false;
        vrBatman.audio.mute = true;
        vrListener.enabled = false;
        arListener.enabled = true;

        Debug.Log("SetupForARScene:Stopping Ambient Sounds");
        // No AR loop starts here; within this class only _SetupForARBatman calls
        // PlayARAmbientSound.
        StopAmbientSounds();
        uiCamera.camera.enabled = false;
        vrCamera.camera.enabled = false;
        vrScene.SetActive(false);

        // ARMode
        EnableQCAR(true);
        arCamera.camera.enabled = true;

        yield return new WaitForSeconds(0.4f);
        SwitchToRearCam();

        yield return new WaitForSeconds(0.4f);
        uiCamera.camera.enabled = true;
        EnableScanframe();
    }

    public void ConfigVRMode(bool vrModeSet)
    {
        // isVRMode is set before UnlockUI so that the buttons are configured for the requested
        // mode.
        isVRMode = vrModeSet;
        UnlockUI();
        if (vrModeSet)
        {
            StartCoroutine(_SetupForVRScene());
            return;
        }
        else
        {
            // With AR disabled the request is dropped: isVRMode reverts to true and no scene
            // change starts.
            if (!isAREnabled) {
                isVRMode = true;
                return;
            }
            
            // The first AR request locks the controls and shows the AR instructions instead of
            // loading the scene; the AR tutorial's final fade calls ConfigVRMode(false) again, and
            // with hasSeenARTut now true that call reaches _SetupForARScene.
            if (!hasSeenARTut) {
                LockUI();
                ARFirstTransition();
                hasSeenARTut = true;
                return;
            }
            else {
                StartCoroutine(_SetupForARScene());
                return;
            }
        }
    }

    public void UnlockUI()
    {
        Debug.Log("UI Unlocked");
        // GetComponentsInChildren without includeInactive skips inactive objects, so hidden
        // buttons are not re-enabled here.
        UIButton[] buttons = experienceControlsPanel.GetComponentsInChildren<UIButton>();
        foreach (UIButton b in buttons)
        {
            b.isEnabled = true;
            b.collider.enabled = true;
        }

        // Per-mode overrides: the button for the current mode is disabled, in VR the AR button
        // follows isAREnabled, and the swarm button is active only in AR.
        if (isVRMode)
        {
            arButton.isEnabled = isAREnabled;
            vrButton.isEnabled = false;
            swarmButton.gameObject.SetActive(false);
            batarangButton.gameObject.SetActive(true);
            grapnelButton.gameObject.SetActive(true);
        }
        else
        {
            vrButton.isEnabled = true;
            arButton.isEnabled = false;
            swarmButton.gameObject.SetActive(true);
        }
    }

    public void LockUI()
    {
        Debug.Log("UI Locked");
        UIButton[] buttons = experienceControlsPanel.GetComponentsInChildren<UIButton>();
        foreach (UIButton b in buttons)
        {
            // Only colliders are turned off, so buttons keep their enabled look but stop receiving
            // touches until UnlockUI.
            b.collider.enabled = false;
        }
    }

    public void ShowExperienceUI()
    {
        // Alpha only; colliders stay as LockUI or UnlockUI left them.
        experienceControlsPanel.alpha = 1f;
    }

    public void HideExperienceUI()
    {
        experienceControlsPanel.alpha = 0f;
    }

    public void SetupForARSelfieBatman() {
        StartCoroutine(_SetupForARSelfieBatman());
    }

    private IEnumerator _SetupForARSelfieBatman() {
        yield return new WaitForSeconds(0);
        // Selfie layout: the swarm, batarang and grapnel buttons hide, the selfie button and its
        // instructions appear, and every ambient loop is stopped.
        swarmButton.gameObject.SetActive(false);
        batarangButton.gameObject.SetActive(false);
        grapnelButton.gameObject.SetActive(false);
        
        selfieButton.gameObject.SetActive(true);
        selfieButtonInstructionsDescription.enabled = true;
        selfieButtonInstructionsCallout.enabled = true;

        Debug.Log("SetupARSElfieBatman:Stopping Ambient Sounds");
        StopAmbientSounds();
    }

    public void SetupForARBatman() {
        StartCoroutine(_SetupForARBatman());
    }

    private IEnumerator _SetupForARBatman() {
        yield return new WaitForSeconds(0);
        swarmButton.gameObject.SetActive(true);
        batarangButton.gameObject.SetActive(true);
        grapnelButton.gameObject.SetActive(true);

        selfieButton.gameObject.SetActive(false);
        selfieButtonInstructionsDescription.enabled = false;
        selfieButtonInstructionsCallout.enabled = false;
        
        PlayARAmbientSound();
        // Expects a SwarmButton component on the swarm button; the swarm loop resumes only when it
        // reports isVisible.
        SwarmButton swarmButtonScript = swarmButton.GetComponent<SwarmButton>();
        if(swarmButtonScript.isVisible) {
            PlaySwarmAmbientSound();
        }
        
    }
    
    public void PlayVRAmbientSound()
    {
        // The UnityEngine.Object test is false for an unassigned clip, which skips the whole
        // method.
        if(vrAmbientSound)
        {
            Debug.Log("Playing VR Ambient Sound");
            AudioSource arAudioSource = arListener.audio;
            if(arAudioSource) {
                arAudioSource.Stop();       
            }
            
            AudioSource vrAudioSource = vrListener.audio;
            // Play restarts the VR loop from the beginning even if it was already playing.
            vrAudioSource.Play();
        }
    }

    public void PlayARAmbientSound()
    {
        // Runs only in AR mode, and unlike the VR method it leaves a loop that is already playing
        // untouched.
        if (!isVRMode && arAmbientSound)
        {
            Debug.Log("Playing AR Ambient Sound");
            AudioSource vrAudioSource = vrListener.audio;
            if(vrAudioSource) {
                vrAudioSource.Stop();
            }

            AudioSource arAudioSource = arListener.audio;
            if (!arAudioSource.isPlaying)
            {
                arAudioSource.Play();
            }
        }
    }

    public void StopAmbientSounds()
    {
        AudioSource vrAudioSource = vrListener.audio;
        if(vrAudioSource) {
            vrAudioSource.Stop();
        }
 
        AudioSource arAudioSource = arListener.audio;
        if(arAudioSource) {
            arAudioSource.Stop();   
        }
        StopSwarmAmbientSound();
    }
    
    public void PlaySwarmAmbientSound() {
        // Guarded like PlayARAmbientSound, so repeated calls never restart a running swarm loop.
        if(!isVRMode && batcloudAmbientSound && !batSwarmAudioSource.isPlaying) {
            batSwarmAudioSource.Play();
        }
    }
    public void StopSwarmAmbientSound() {
        batSwarmAudioSource.Stop();
    }
    
    public void ReShowInstructions() {
        // In VR this fades the general instructions back in; in AR it reruns the AR instruction
        // fade.
        if(isVRMode) {
            VRInstructions();
        } else {
            ARFirstTransition();
        }
    }

    public void VRInstructions()
    {
        swarmButtonInstructionsDescription.enabled = false;
        swarmButtonInstructionsCallout.enabled = false;
        swarmButton.gameObject.SetActive(false);
        StartCoroutine(_vrReTransition());
    }
    
    /// <summary>
    /// Public steps of the panel sequence; each one only starts a coroutine, so the work happens on
    /// a later frame.
    /// </summary>
    public void ContinueFromInstructions()
    {
        StartCoroutine(_firstTransition());
    }

    public void ContinueFromSecondTutorial()
    {
        StartCoroutine(_vrTransitionOff());
    }

    public void ARFirstTransition()
    {
        swarmButtonInstructionsDescription.enabled = true;
        swarmButtonInstructionsCallout.enabled = true;
        swarmButton.gameObject.SetActive(true);
        DisableScanframe();
        StartCoroutine(_arFirstTransition());
    }

    public void ARTransitionOn()
    {
        StartCoroutine(_arTransitionOn());
    }

    public void ARTransitionOff()
    {
        StartCoroutine(_arTransitionOff());
    }

    public void DisableScanframe()
    {
        // Outside capture mode each handler is told tracking was found before its frame is hidden;
        // EnableScanframe mirrors this with TrackingLost after showing the frame.
        CustomTrackableEventHandler[] scanframes = GameObject.FindObjectsOfType<CustomTrackableEventHandler>();
        foreach (CustomTrackableEventHandler scanframe in scanframes) {
            if (!captureMode) {
                scanframe.TrackingFound();
            }
            scanframe.DisableScanframe();
        }
    }

    public void EnableScanframe()
    {
        if (isVRMode) {
            return;
        }
        
        CustomTrackableEventHandler[] scanframes = GameObject.FindObjectsOfType<CustomTrackableEventHandler>();
        foreach (CustomTrackableEventHandler scanframe in scanframes) {
            scanframe.EnableScanframe();
            if(!captureMode) {
                scanframe.TrackingLost();
            }
        }
    }

    public void SetCaptureMode(bool state)
    {
        captureMode = state;
    }

    private IEnumerator _vrReTransition()
    {
        yield return new WaitForSeconds(0);
        LockUI();
        arInstructionsButton.collider.enabled = false;
        // Both instruction buttons stay untouchable while the panels fade; only the VR one comes
        // back, in the oncomplete of the second fade.
        vrInstructionsButton.collider.enabled = false;

        Debug.Log("First Transition, VR: Fade in general UI instructions");

        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 1f, "onupdate", delegate(object newVal)
                        {
                            backgroundPanel.alpha = (float)newVal;
                        }, "easetype", easeTypes));

        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 1f, "onupdate", delegate(object newVal)
                        {
                            appInstructionPanel.alpha = (float)newVal;
                        }, "easetype", easeTypes, "oncomplete", delegate(object z)
                        {
                            vrInstructionsButton.collider.enabled = true;
                        }));
    }
    
    /// <summary>
    /// Shared continuation from the instructions: fades out the instructions and the controls and
    /// fades in the VR tutorial panel.
    /// </summary>
    private IEnumerator _firstTransition()
    {
        yield return new WaitForSeconds(0);
        arInstructionsButton.collider.enabled = false;
        vrInstructionsButton.collider.enabled = false;

        Debug.Log("First Transition:Fade out instructions, fade in ar tutorial");
        // The three 1 s fades start on the same frame, so the oncomplete on the last one marks the
        // end of the whole cross-fade, and only then can the tutorial button be pressed.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 1f, "onupdate", delegate(object newVal)
                        {
                            appInstructionPanel.alpha = (float)newVal;
                        }, "easetype", easeTypes));

        iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 1f, "onupdate", delegate(object newVal)
                        {
                            experienceControlsPanel.alpha = (float)newVal;
                        }, "easetype", easeTypes));

        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 1f, "onupdate", delegate(object newVal)
                        {
                            vrTutorialPanel.alpha = (float)newVal;
                        }, "easetype", easeTypes, "oncomplete", delegate(object z)
                        {
                            vrTutorialButton.collider.enabled = true;
                        }));
    }

    private IEnumerator _vrTransitionOff()
    {
        yield return new WaitForSeconds(0);

        Debug.Log("Third Transition:Fade out vr tutorial, show experience ui");
        // Closing step of the VR tutorial: the tutorial panel and background fade out and the
        // controls fade in; on completion vrBatman is activated and UnlockUI runs.
        vrTutorialButton.collider.enabled = false;

        iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 1f, "onupdate", delegate(object newVal)
                        {
                            vrTutorialPanel.alpha = (float)newVal;
                        }, "easetype", easeTypes));
                                    
        iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 1f, "onupdate", delegate(object newVal)
                        {
                            backgroundPanel.alpha = (float)newVal;
                        }, "easetype", easeTypes));

        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 1f, "onupdate", delegate(object newVal)
                        {
                            experienceControlsPanel.alpha = (float)newVal;
                        }, "easetype", easeTypes, "oncomplete", delegate(object z)
                        {
                            vrBatman.SetActive(true);
                            UnlockUI();
                        }));
    }

    private IEnumerator _arFirstTransition()
    {
        yield return new WaitForSeconds(0);
        // Locks the controls and shows the swarm hint again, then fades in the background and the
        // instructions; arInstructionsButton becomes touchable only when the instruction fade
        // ends.
        LockUI();
        swarmButtonInstructionsDescription.enabled = true;
        swarmButtonInstructionsCallout.enabled = true;
        // This enables the UIButton component, which is separate from the GameObject activation in
        // ARFirstTransition.
        swarmButton.enabled = true;
        arInstructionsButton.collider.enabled = false;
        vrInstructionsButton.collider.enabled = false;

        Debug.Log("First Transition, AR: Fade in general UI instructions");

        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 1f, "onupdate", delegate(object newVal)
                        {
                            backgroundPanel.alpha = (float)newVal;
                        }, "easetype", easeTypes));

        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 1f, "onupdate", delegate(object newVal)
                        {
                            appInstructionPanel.alpha = (float)newVal;
                        }, "easetype", easeTypes, "oncomplete", delegate(object z)
                        {
                            arInstructionsButton.collider.enabled = true;
                        }));
    }

    private IEnumerator _arTransitionOn()
    {
        yield return new WaitForSeconds(0);

        Debug.Log("Second Transition, AR:Fade out instructions, fade in ar tutorial");
        // Both AR buttons are cut off during the cross-fade; only the tutorial button comes back,
        // on completion.
        arInstructionsButton.collider.enabled = false;
        arTutorialButton.collider.enabled = false;
        iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 1f, "onupdate", delegate(object newVal)
                        {
                            appInstructionPanel.alpha = (float)newVal;
                        }, "easetype", easeTypes));

        iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 1f, "onupdate", delegate(object newVal)
                        {
                            experienceControlsPanel.alpha = (float)newVal;
                        }, "easetype", easeTypes));

        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 1f, "onupdate", delegate(object newVal)
                        {
                            arTutorialPanel.alpha = (float)newVal;
                        }, "easetype", easeTypes, "oncomplete", delegate(object z)
                        {
                            arTutorialButton.collider.enabled = true;
                        }));
    }

    private IEnumerator _arTransitionOff()
    {
        yield return new WaitForSeconds(0);

        Debug.Log("Third Transition, AR:Fade out ar tutorial, show experience ui");
        arTutorialButton.collider.enabled = false;

        iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 1f, "onupdate", delegate(object newVal)
                        {
                            arTutorialPanel.alpha = (float)newVal;
                        }, "easetype", easeTypes));

        iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 1f, "onupdate", delegate(object newVal)
                        {
                            backgroundPanel.alpha = (float)newVal;
                        }, "easetype", easeTypes));

        // The controls fade in while the AR tutorial and background fade out; the AR scene loads
        // only after that.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 1f, "onupdate", delegate(object newVal)
                        {
                            experienceControlsPanel.alpha = (float)newVal;
                        }, "easetype", easeTypes, "oncomplete", delegate(object z)
                        {
                            // Load AR scene
                            ConfigVRMode(false);
                            UnlockUI();
                        }));

    }

}
