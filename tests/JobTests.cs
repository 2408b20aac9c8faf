/*
 * Checks the app's behaviour end to end: each fact drives the scene with host commands passed to
 * Run as strings ("tap", "wait", "see", "lose", "send", "camera", "touch", "drag", "hover", "gui",
 * "key"), then asserts on component state, panel alphas read through Alpha, and how many log lines
 * Logged counts for a text. ToAR and ToExperience bring the app to those stages first, so a fact
 * that skips them starts from the VR start screen. The tracking event and lastTrackingID are
 * static and the screenshot files live on disk, so the facts that touch them put them back before
 * or after.
 */
using System.Collections.Generic;
using System.IO;
using StbImageSharp;
using UnityEngine;
using Xunit;

/// <summary>One test a job of shared/JOBS.md, run from the start with the host's commands.</summary>
public class JobTests : Play
{
    [Fact]
    public void StartsInVR()
    {
        // The start is VR only: the VR camera renders, the AR camera, its tracker, every scan
        // frame and the AR button's collider are off, and the VR ambient clip is already playing.
        Assert.True(Get<Camera>("VRCamera").enabled);
        Assert.False(Get<Camera>("ARCamera").enabled);
        Assert.False(Get<QCARBehaviour>("ARCamera").enabled);
        Assert.All(Object.FindObjectsOfType<CustomTrackableEventHandler>(), h => Assert.False(h.scanframeEnabled));
        Assert.False(Get<Collider>("ARButton").enabled);
        AudioSource ambient = Get<AudioSource>("VRCamera");
        Assert.True(ambient.isPlaying);
        Assert.Equal("VRAmbient", ambient.clip.name);
    }

    [Fact]
    public void InstructionsThenTutorialThenExperience()
    {
        // Each tap is followed by a wait before the alphas are read, so the panels are checked at
        // their end values: instructions gone, tutorial shown, then the experience controls with
        // only the AR button usable and the VR Batman active.
        Run("tap VRInstructionsButton", "wait 1.2");
        Assert.Equal(0f, Alpha("AppInstructions"));
        Assert.Equal(1f, Alpha("VRTutorial"));
        Assert.True(Get<UIPanel>("VRTutorial").enabled);
        Run("tap VRTutorialButton", "wait 1.2");
        Assert.Equal(0f, Alpha("VRTutorial"));
        Assert.Equal(0f, Alpha("Background"));
        Assert.Equal(1f, Alpha("ExperienceControls"));
        Assert.True(Get<UIButton>("ARButton").isEnabled);
        Assert.True(Get<Collider>("ARButton").enabled);
        Assert.False(Get<UIButton>("VRButton").isEnabled);
        Assert.True(player.Find("VRBatman").activeSelf);
    }

    [Fact]
    public void ShowsTheInstructionsAgainInVRAndAR()
    {
        ToExperience();
        Run("tap InstructionsButton");
        // Right after the tap the VR instructions button's collider is off, and it is back on
        // after 1.1 seconds, so the button can't be tapped again while the panel comes in.
        Assert.False(Get<Collider>("VRInstructionsButton").enabled);
        Run("wait 1.1");
        Assert.Equal(1f, Alpha("AppInstructions"));
        Assert.True(Get<Collider>("VRInstructionsButton").enabled);

        // The same flow in AR uses the AR-side instructions button, whose collider must be on once
        // the panel shows.
        ToAR();
        Run("tap InstructionsButton", "wait 1.1");
        Assert.Equal(1f, Alpha("AppInstructions"));
        Assert.True(Get<Collider>("ARInstructionsButton").enabled);
    }

    [Fact]
    public void SwitchesToAR()
    {
        ToAR();
        Assert.True(Get<QCARBehaviour>("ARCamera").enabled);
        Assert.True(Get<Camera>("ARCamera").enabled);
        Assert.False(Get<Camera>("VRCamera").enabled);
        // Entering AR starts the device camera facing back and shows the scan frame and the swarm
        // button.
        Assert.True(CameraDevice.Instance.isStarted);
        Assert.Equal(CameraDevice.CameraDirection.CAMERA_BACK, CameraDevice.Instance.GetCameraDirection());
        Assert.Equal(1f, Alpha("ScanFrame"));
        Assert.True(player.Find("SwarmButton").activeInHierarchy);
    }

    [Fact]
    public void BackToVRKeepsTheRearCameraAndResetsTheView()
    {
        ToAR();
        // Batman is turned to 90 degrees and the field of view set to 30 so the return to VR has
        // something to reset: yaw back to 30 (to three decimals) and field of view back to 60.
        player.Find("VRBatman").transform.localEulerAngles = new Vector3(0, 90, 0);
        Get<Camera>("VRCamera").fieldOfView = 30;
        // The count of "Switching to Rear Cam" lines is taken before and compared after, so going
        // back to VR must not switch the camera again; the camera also stays started while the
        // tracker goes off.
        int switches = Logged("Switching to Rear Cam");
        Run("tap VRButton", "wait 1");
        Assert.Equal(switches, Logged("Switching to Rear Cam"));
        Assert.True(CameraDevice.Instance.isStarted);
        Assert.False(Get<QCARBehaviour>("ARCamera").enabled);
        Assert.Equal(30f, player.Find("VRBatman").transform.localEulerAngles.y, 3);
        Assert.Equal(60f, Get<Camera>("VRCamera").fieldOfView);
    }

    [Fact]
    public void DisablingARByMessageKeepsVR()
    {
        // DisableARMode is sent before the experience, with "x" as its argument; after that,
        // tapping the AR button leaves the app in VR with the tracker off.
        Run("send UIManager DisableARMode x");
        ToExperience();
        Run("tap ARButton", "wait 1.2");
        Assert.False(Get<UIButton>("ARButton").isEnabled);
        Assert.True(Get<UIManager>("UIManager").isVRMode);
        Assert.False(Get<QCARBehaviour>("ARCamera").enabled);
    }

    [Fact]
    public void TargetFoundAndLost()
    {
        List<CustomTrackableEventHandler.TrackingType> events = new List<CustomTrackableEventHandler.TrackingType>();
        // The handler only records the tracking type; lastTrackingID is static and reset to 0 so
        // the first sighting compares against a known value, and the finally block unsubscribes so
        // later facts record nothing here.
        CustomTrackableEventHandler.OnTrackingEvent record = (type, handler) => events.Add(type);
        CustomTrackableEventHandler.OnTracking += record;
        CustomTrackableEventHandler.lastTrackingID = 0;
        try
        {
            ToAR();
            Run("see BatBoard");
            Assert.Equal(0f, Alpha("ScanFrame"));
            Assert.Equal(1f, Alpha("ExperienceControls"));
            Assert.Equal(Get<CustomTrackableEventHandler>("ImageTarget"), CustomTrackableEventHandler.currentTrackable);
            // Seeing the board first drops ARBatman from above 50, and 1.2 seconds later it rests
            // at zero with the AR sound playing.
            Assert.True(player.Find("ARBatman").transform.localPosition.y > 50);
            Run("wait 1.2");
            Assert.Equal(Vector3.zero, player.Find("ARBatman").transform.localPosition);
            Assert.True(Get<AudioSource>("ARCamera").isPlaying);

            Run("lose BatBoard");
            Assert.False(Get<AudioSource>("ARCamera").isPlaying);
            Assert.Equal(0f, Alpha("ExperienceControls"));
            Assert.Equal(1f, Alpha("ScanFrame"));
            Assert.Null(CustomTrackableEventHandler.currentTrackable);

            // BatPanel shows the selfie button and hides the batarang button, which takes effect
            // after a 0.1 second wait.
            Run("see BatPanel", "wait 0.1");
            Assert.True(player.Find("SelfieButton").activeInHierarchy);
            Assert.False(player.Find("BatarangButton").activeInHierarchy);
            Run("lose BatPanel", "see BatBoard");
            // Seeing BatBoard again puts ARBatman at zero at once, with no wait.
            Assert.Equal(Vector3.zero, player.Find("ARBatman").transform.localPosition);
            // Three sightings give three entries: the first BatBoard reports TrackableSame, then
            // BatPanel and BatBoard each report TrackableChanged.
            Assert.Equal(new[] { CustomTrackableEventHandler.TrackingType.TrackableSame, CustomTrackableEventHandler.TrackingType.TrackableChanged,
                CustomTrackableEventHandler.TrackingType.TrackableChanged }, events);
        }
        finally
        {
            CustomTrackableEventHandler.OnTracking -= record;
        }
    }

    [Fact]
    public void CameraSleepsWhenIdleAndWakesOnTouch()
    {
        ToAR();
        // After 31 idle seconds in AR the device camera stops and the timeout panel shows; one
        // touch restarts the camera and hides the panel.
        Run("wait 31");
        Assert.False(CameraDevice.Instance.isStarted);
        Assert.Equal(1f, Alpha("QCARTimeout"));
        Run("touch");
        Assert.True(CameraDevice.Instance.isStarted);
        Assert.Equal(0f, Alpha("QCARTimeout"));
    }

    [Fact]
    public void ScreenshotTakenAndAccepted()
    {
        ToAR();
        // The camera feed is filled with RGB 200, 30, 30; 0.2 seconds after the tap the watermark
        // shows and the controls are hidden, and after 1.5 more seconds the preview holds that
        // colour in every pixel.
        Run("see BatBoard", "camera 200 30 30", "tap ScreenshotButton", "wait 0.2");
        Assert.Equal(1f, Alpha("Watermark"));
        Assert.Equal(0f, Alpha("ExperienceControls"));
        Run("wait 1.5");
        Assert.Equal(1f, Alpha("Preview"));
        Texture2D shot = Get<UITexture>("PreviewImage").mainTexture;
        Assert.All(shot.GetPixels(), c => Assert.Equal(new[] { 200 / 255f, 30 / 255f, 30 / 255f }, new[] { c.r, c.g, c.b }));

        string taken = "/sdcard/Pictures/Screenshots" + Screenshot.Instance.screenshotName + ".jpg";
        Directory.CreateDirectory("/sdcard/Pictures/Screenshots");
        File.WriteAllBytes(taken, new byte[] { 1 });
        Run("tap AcceptButton", "wait 2");
        Assert.Equal(new byte[] { 1 }, File.ReadAllBytes(taken));
        File.Delete(taken);
        string path = "/sdcard/Pictures/Screenshots" + Screenshot.Instance.screenshotName + ".jpg";
        // Accepting shares the saved image once, with the anniversary caption and the screenshot
        // path.
        Assert.Equal(1, Logged("shareImage(com.unity3d.player.UnityPlayer.currentActivity, Celebrating Batman's 75th Anniversary, with the Bat, himself!, " + path + ")"));
        ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(path), ColorComponents.RedGreenBlue);
        File.Delete(path);
        // The file is decoded to 8-bit RGB, so it holds 64 × 48 × 3 = 9216 bytes, and each channel
        // may be up to 5 off 200, 30, 30 to allow for JPEG loss.
        Assert.Equal(Screen.width * Screen.height * 3, image.Data.Length);
        for (int i = 0; i < image.Data.Length; i += 3)
            Assert.True(System.Math.Abs(image.Data[i] - 200) < 6 && System.Math.Abs(image.Data[i + 1] - 30) < 6 && System.Math.Abs(image.Data[i + 2] - 30) < 6);
        // After accepting, the temporary screenshot file is gone, the preview closes, the controls
        // return and tracking is on again.
        Assert.False(File.Exists(Screenshot.Instance.screenshotPath));
        Assert.Equal(0f, Alpha("Preview"));
        Assert.Equal(1f, Alpha("ExperienceControls"));
        Assert.True(Get<QCARBehaviour>("ARCamera").enabled);
    }

    [Fact]
    public void ScreenshotRejected()
    {
        ToAR();
        Run("see BatBoard", "tap ScreenshotButton", "wait 1.5");
        // While the preview shows, the tracker is off; rejecting clears the screenshot texture and
        // its file and brings back controls and buttons with tracking on.
        Assert.False(Get<QCARBehaviour>("ARCamera").enabled);
        Run("tap RejectButton");
        Assert.Null(Screenshot.Instance.screenshot);
        Assert.False(File.Exists(Screenshot.Instance.screenshotPath));
        Assert.Equal(0f, Alpha("Preview"));
        Assert.Equal(1f, Alpha("ExperienceControls"));
        Assert.Equal(1f, Alpha("Buttons"));
        Assert.True(Get<QCARBehaviour>("ARCamera").enabled);
    }

    [Fact]
    public void SharesTheScreenshotAndShowsEachResult()
    {
        // Sharing runs from the VR start without entering AR; each share button logs its call
        // once, and the mail link carries the subject and body with %20 for spaces and %26 for the
        // ampersand.
        Run("tap ScreenshotButton", "wait 1.5", "tap FacebookButton", "tap TwitterButton", "tap ShareSheetButton", "tap EmailButton");
        string path = Screenshot.Instance.screenshotPath;
        Assert.Equal(1, Logged("ShareHelper.shareToFacebook(com.unity3d.player.UnityPlayer.currentActivity, " + path + ")"));
        Assert.Equal(1, Logged("ShareHelper.shareToTwitter(com.unity3d.player.UnityPlayer.currentActivity, Bats over Gotham, " + path + ")"));
        Assert.Equal(1, Logged("ShareHelper.shareImage(com.unity3d.player.UnityPlayer.currentActivity, Bats over Gotham, " + path + ")"));
        Assert.Equal(1, Logged("Opening URL mailto:?subject=The%20Bat%20%26%20me&body=Bats%20over%20Gotham"));
        // Four shares still leave exactly one social callback object in the scene.
        Assert.Single(Object.FindObjectsOfType<CYTATECSocialAndroidCallback>());

        // Everything after the method name is the argument, so "no network" and "rate limited"
        // arrive whole and appear in the alerts.
        Run("send SocialCallback SocialFacebookPostSuccess ok", "send SocialCallback SocialFacebookPostFail no network",
            "send SocialCallback SocialTwitterPostSuccess ok", "send SocialCallback SocialTwitterPostFail rate limited");
        Assert.Equal(1, Logged("showSimpleAlert(Post Success, Facebook Post Successful!"));
        Assert.Equal(1, Logged("showSimpleAlert(Post Failed, no network"));
        Assert.Equal(1, Logged("showSimpleAlert(Twitter Post, Successful!"));
        Assert.Equal(1, Logged("showSimpleAlert(Twitter login failed, Error: rate limited"));

        Run("send Screenshot AndroidFBShare", "send Screenshot AndroidTwitterShare");
        // Facebook is counted twice because the button's logged call at the start holds the same
        // text after its ShareHelper prefix; the Twitter lines differ by caption, so only the
        // message's call matches.
        Assert.Equal(2, Logged("shareToFacebook(com.unity3d.player.UnityPlayer.currentActivity, " + path + ")"));
        Assert.Equal(1, Logged("shareToTwitter(com.unity3d.player.UnityPlayer.currentActivity, Celebrating Batman's 75th Anniversary, with the Bat, himself!, " + path + ")"));
    }

    [Fact]
    public void PanelsOpenCloseAnimateToggleAndFindByID()
    {
        UIPanelAddon extra = Get<UIPanelAddon>("Extra");
        Run("tap OpenPanelsButton");
        // The plain open and close set alpha and enabled at once, with no wait.
        Assert.True(extra.enabled && extra.alpha == 1f);
        Run("tap CloseCurrentButton");
        Assert.True(!extra.enabled && extra.alpha == 0f);

        Run("tap OpenAnimatedButton", "wait 0.2");
        // Midway through the animated open the panel is partly faded and still sliding, between 1
        // and 79 on y; by 0.6 seconds it is fully shown at zero.
        Assert.InRange(extra.alpha, 0.1f, 0.9f);
        Assert.InRange(extra.transform.localPosition.y, 1f, 79f);
        Run("wait 0.4");
        Assert.Equal(1f, extra.alpha);
        Assert.Equal(Vector3.zero, extra.transform.localPosition);
        Run("tap CloseAnimatedButton", "wait 0.2");
        Assert.InRange(extra.transform.localPosition.y, 1f, 79f);
        Run("wait 0.4");
        Assert.True(!extra.enabled && extra.alpha == 0f);
        Assert.Equal(Vector3.zero, extra.transform.localPosition);

        // Toggling without animation opens the closed panel at once; toggling with a 0.5 second
        // linear AnimateTo closes it, done within 0.6 seconds.
        UIHelper.Instance.TogglePanel(extra);
        Assert.Equal(1f, extra.alpha);
        UIHelper.Instance.TogglePanel(extra, new AnimateHelper(0.5f, AnimateHelper.AnimProtocol.AnimateTo, Vector3.zero, 0, iTween.EaseType.linear, 0));
        Run("wait 0.6");
        Assert.True(!extra.enabled && extra.alpha == 0f);
        // Opening and closing by ID through messages take effect without a wait.
        Run("send UIHelper OpenPanelByID Extra");
        Assert.Equal(1f, extra.alpha);
        Run("send UIHelper ClosePanelByID Extra");
        Assert.Equal(0f, extra.alpha);

        // With AnimateTo set on the button, the animated open still ends fully shown at zero.
        Get<UIButtonAddon>("OpenAnimatedButton").animProtocol = AnimateHelper.AnimProtocol.AnimateTo;
        Run("tap OpenAnimatedButton", "wait 0.6");
        Assert.Equal(1f, extra.alpha);
        Assert.Equal(Vector3.zero, extra.transform.localPosition);
    }

    [Fact]
    public void TheOtherButtonKinds()
    {
        Run("tap WebLinkButton");
        Assert.Equal(1, Logged("Opening URL https://gotham.example/bat-signal"));
        Run("tap DestroyButton");
        // The destroyed object is no longer found, so the assert gets null, which is false.
        Assert.False(player.Find("Destroyable"));
        Run("tap LoadLevelButton", "wait 1.1");
        Assert.Equal("Gotham", Application.loadedLevelName);
        Assert.Equal(1f, Get<UILabel>("FadeLabel").alpha);
        Run("tap AnimateButton", "wait 0.6");
        // The animate button moves Mover to (0, 50, 0) and, tapped again, back to zero, each in
        // under 0.6 seconds.
        Assert.Equal(new Vector3(0, 50, 0), player.Find("Mover").transform.localPosition);
        Run("tap AnimateButton", "wait 0.6");
        Assert.Equal(Vector3.zero, player.Find("Mover").transform.localPosition);
        Run("tap ColorButton");
        Assert.Equal(new Color(1, 0, 0), Get<Renderer>("Sign").sharedMaterial.color);
        Run("tap PlayAnimationButton");
        Assert.True(Get<Animation>("ARBatman").IsPlaying("wave"));

        // The toast shows 0.6 seconds after the tap with its text and is gone 1.6 seconds later.
        Run("tap NotifyButton", "wait 0.6");
        Assert.Equal(1f, Alpha("Toast"));
        Assert.Equal("Bats incoming!", Get<UILabel>("ToastLabel").text);
        Run("wait 1.6");
        Assert.Equal(0f, Alpha("Toast"));
    }

    [Fact]
    public void NotificationDialog()
    {
        Run("send Notification Trigger");
        Assert.Equal(1f, Alpha("Notification"));
        Assert.Equal("Bat-Signal", Get<UILabel>("Title").text);
        Assert.Equal("Gotham needs you.", Get<UILabel>("Message").text);
        // The dialog lays out two buttons: cells 200 wide, the third button hidden, and the second
        // placed one cell over at x 200.
        Assert.Equal(200f, Get<UIGrid>("ButtonGrid").cellWidth);
        Assert.Equal(100f, Get<UIAnchor>("ButtonAnchor").pixelOffset.x);
        Assert.False(player.Find("NoteButton3").activeSelf);
        GameObject second = player.Find("Ignore Button");
        Assert.Equal(new Vector3(200, 0, 0), second.transform.localPosition);
        Assert.Equal(170, second.GetComponent<UISprite>().width);
        Assert.Equal(144, second.GetComponentInChildren<UILabel>().width);
        Assert.Equal("Ignore", second.GetComponentInChildren<UILabel>().text);

        // The second button's sprite tints to 0.8 grey on hover and 0.4 on press, returns to white
        // on click, which closes the dialog and logs its number.
        Run("hover NoteButton2 true");
        Assert.Equal(new Color(0.8f, 0.8f, 0.8f), second.GetComponent<UISprite>().color);
        second.SendMessage("OnPress", true);
        Assert.Equal(new Color(0.4f, 0.4f, 0.4f), second.GetComponent<UISprite>().color);
        Run("tap NoteButton2");
        Assert.Equal(Color.white, second.GetComponent<UISprite>().color);
        Assert.Equal(0f, Alpha("Notification"));
        Assert.Equal(1, Logged("Notification button 2 clicked"));
    }

    [Fact]
    public void PagerSpringsToTheNearestPageAndLightsItsDot()
    {
        // With pages 300 apart, a drag to -220 is 80 from the second page and 220 from the first,
        // so the pager springs to -300 and only the second dot is checked.
        Run("drag Pages -220 0", "wait 2");
        Assert.Equal(-300f, player.Find("Pages").transform.localPosition.x, 3);
        Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(new[] { "Dot1", "Dot2", "Dot3" }, d => Get<UINavDot>(d).isChecked));
        Assert.Equal(1f, Get<UISprite>("Dot2 Check").alpha);
        Assert.Equal(0f, Get<UISprite>("Dot1 Check").alpha);
    }

    [Fact]
    public void BatSwarmSpawnsFliesAndFades()
    {
        Transform target = player.Find("ImageTarget").transform;
        // Five bats hang under the image target within 100 units of it; switching to AR moves them
        // from where they started.
        GameObject[] bats = GameObject.FindGameObjectsWithTag("bat");
        Assert.Equal(5, bats.Length);
        Assert.All(bats, b => Assert.True(b.transform.parent == target && (b.transform.position - target.position).magnitude < 100));
        Vector3 before = bats[0].transform.position;
        ToAR();
        Assert.NotEqual(before, bats[0].transform.position);
        // Each swarm tap fades all bats in or out over about a second and starts or stops the
        // swarm sound.
        Run("see BatBoard", "tap SwarmButton", "wait 1.1");
        Assert.All(bats, b => Assert.Equal(1f, b.renderer.material.color.a));
        Assert.True(Get<AudioSource>("BatSwarmAudio").isPlaying);
        Run("tap SwarmButton", "wait 1.1");
        Assert.All(bats, b => Assert.Equal(0f, b.renderer.material.color.a));
        Assert.False(Get<AudioSource>("BatSwarmAudio").isPlaying);
    }

    [Fact]
    public void LightFollowsTheCameraBrightness()
    {
        ToAR();
        Run("camera 255 0 0", "wait 10");
        // Red alone has the luma weight 0.299, over the pixels read, check after check.
        Assert.Equal(2.99f, Get<Light>("Light").intensity, 2);
        Assert.Equal(2.99f * 0.8f, Get<Light>("Light").shadowStrength, 2);
        Run("camera 0 0 0", "wait 6");
        Assert.Equal(0f, Get<Light>("Light").intensity, 2);
    }

    [Fact]
    public void RenderQueuesAndCameraDepthAreSet()
    {
        // The queues are set at load, the sorter that set them is no longer found, and the AR
        // camera renders depth.
        Assert.Equal(3000, player.scene["Bat"].renderer.sharedMaterial.renderQueue);
        Assert.Equal(3100, Get<Renderer>("Sign").sharedMaterial.renderQueue);
        Assert.Null(Object.FindObjectOfType<RenderQueueSorter>());
        Assert.Equal(DepthTextureMode.Depth, Get<Camera>("ARCamera").depthTextureMode);
    }

    [Fact]
    public void DebugBarFindsAndLosesTrackables()
    {
        ToAR();
        // The gui commands click the debug bar's labels: "Find 0" finds the first target and logs
        // its line, "Lose All" brings the scan frame back.
        Run("gui Find 0");
        Assert.Equal(0f, Alpha("ScanFrame"));
        Assert.Equal(1, Logged("Regular Batman!"));
        Run("gui Lose All");
        Assert.Equal(1f, Alpha("ScanFrame"));
    }

    [Fact]
    public void BackKeyQuits()
    {
        // The Escape key asks the application to quit.
        Run("key Escape");
        Assert.True(Application.quitRequested);
    }
}
