// The app's scene, as Unity would load it from the scene file that isn't written here: the objects,
// components and inspector values the scripts expect, built under one inactive root that is
// activated at the end. Art is a blank placeholder: empty clips, plain materials.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the whole object tree in its constructor. The map it fills lets the host look objects up
/// by the names they were built under.
/// </summary>
public class Scene
{
    /// <summary>
    /// Add overwrites on a repeated name, so each name must stay unique for lookups to return the
    /// right object.
    /// </summary>
    readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();

    /// <summary>The object built under this name, even if a script renamed it since.</summary>
    public GameObject this[string name] { get { GameObject go; return built.TryGetValue(name, out go) ? go : null; } }

    public Scene()
    {
        // Engine state and the static panel list are reset before any component of this scene is
        // added.
        Engine.Reset();
        UIPanelAddon.ResetPanelsList();
        GameObject root = Add("Scene", null);
        // The root stays inactive while fields are filled in below, so no script starts before its
        // references are assigned.
        root.SetActive(false);

        // Prefabs are kept under an inactive holder, out of the running scene.
        GameObject prefabs = Add("Prefabs", root);
        // This holder is deactivated on its own, so it stays inactive after the root is activated
        // and the bat template never runs by itself.
        prefabs.SetActive(false);
        // The same material instance goes on the bat's renderer and into the first queue group.
        Material batMaterial = new Material { name = "Bat", color = new Color(0.1f, 0.1f, 0.1f, 0f) };
        Material signMaterial = new Material { name = "Sign" };
        GameObject bat = Add("Bat", prefabs);
        bat.tag = "bat";
        bat.AddComponent<Renderer>().sharedMaterial = batMaterial;
        BatMovement movement = bat.AddComponent<BatMovement>();
        movement._linkToImageTarget = true;
        movement._initialSpawnPoint = new Vector3(0, 0, 40);
        movement._initialSpawnPointMinMaxY = new Vector2(20, 40);
        movement._yPosMinMax = new Vector2(20, 40);
        movement._spawnSphere = 60;
        movement.waypointMinMaxRangeX = new Vector2(-40, 40);
        movement.waypointMinMaxRangeY = new Vector2(20, 60);
        movement.waypointMinMaxRangeZ = new Vector2(-40, 40);
        // Each Vector2 here is read as a (min, max) pair.
        movement._speedRange = new Vector2(0.8f, 1.2f);
        Add("batModel", bat).AddComponent<Animation>().AddClip(new AnimationClip(), "fly");

        GameObject managers = Add("UIManager", root);
        UIManager ui = managers.AddComponent<UIManager>();
        Add("UIHelper", root).AddComponent<UIHelper>();
        Add("Screenshot", root).AddComponent<Screenshot>().uiManager = ui;
        CYTATECSocialAndroid social = Add("SocialAndroid", root).AddComponent<CYTATECSocialAndroid>();
        RenderQueueSorter sorter = Add("RenderQueueSorter", root).AddComponent<RenderQueueSorter>();
        // Each group pairs a render queue with the materials it applies to.
        sorter.queueGroups = new[] {
            new RenderQueueSorter.QueueGroup { queue = 3000, materials = new[] { batMaterial } },
            new RenderQueueSorter.QueueGroup { queue = 3100, materials = new[] { signMaterial, null } } };

        GameObject arCamera = Add("ARCamera", root);
        // UIManager gets the Camera components, not their objects.
        ui.arCamera = arCamera.AddComponent<Camera>();
        arCamera.AddComponent<AudioListener>();
        arCamera.AddComponent<QCARBehaviour>();
        arCamera.AddComponent<QCARTimeout>().qcarTimeout = 30;
        arCamera.AddComponent<EnableCameraDepthInForward>();
        GameObject vrCamera = Add("VRCamera", root);
        ui.vrCamera = vrCamera.AddComponent<Camera>();
        vrCamera.AddComponent<AudioListener>();
        ui.uiCamera = Add("UICamera", root).AddComponent<Camera>();

        GameObject light = Add("Light", root);
        light.AddComponent<Light>();
        CYTATECCameraLuminanceDetection luminance = light.AddComponent<CYTATECCameraLuminanceDetection>();
        luminance.maxLightIntensity = 1f;
        luminance.maxShadowStrength = 0.8f;

        // The AR scene: BatBoard carries Batman and the swarm; BatPanel the selfie.
        ui.arScene = Add("ARScene", root);
        GameObject boardTarget = Add("ImageTarget", ui.arScene);
        boardTarget.transform.localPosition = new Vector3(0, 0, 300);
        // Trackable name of this target; trackingID 0 below tells its handler which target it
        // serves.
        boardTarget.AddComponent<ImageTargetBehaviour>().mTrackableName = "BatBoard";
        ui.arBatman = Add("ARBatman", boardTarget);
        ui.arBatman.AddComponent<Renderer>().sharedMaterial = new Material { name = "Batman" };
        // The collider lets ARBatman take taps: Player's tap command refuses objects without an
        // enabled one.
        ui.arBatman.AddComponent<Collider>();
        ui.arBatman.AddComponent<AudioSource>();
        // "wave" is also the methodInvoke string of PlayAnimationButton.
        ui.arBatman.AddComponent<Animation>().AddClip(new AnimationClip(), "wave");
        AnimationManager entrance = ui.arBatman.AddComponent<AnimationManager>();
        // AREntrance moves from localPosition + entranceOffset back to where the object stands. At
        // local (0, 0, 0) it starts at (0, 100, 0) and lands at the origin after 1 second.
        entrance.entranceOffset = new Vector3(0, 100, 0);
        entrance.entranceTime = 1f;
        CustomTrackableEventHandler boardHandler = boardTarget.AddComponent<CustomTrackableEventHandler>();
        boardHandler.trackingID = 0;
        boardHandler.uiManager = ui;
        boardHandler.arBatman = ui.arBatman;
        BatSpawner spawner = Add("BatSpawner", boardTarget).AddComponent<BatSpawner>();
        // The spawner gets the inactive prefab's transform to copy, and the target to place bats
        // around.
        spawner.batPrefab = bat.transform;
        spawner.amountOfBats = 5;
        spawner.imageTarget = boardTarget.transform;
        GameObject panelTarget = Add("BatPanelTarget", ui.arScene);
        panelTarget.transform.localPosition = new Vector3(200, 0, 0);
        panelTarget.AddComponent<CustomImageTargetBehaviour>().mTrackableName = "BatPanel";
        // The panel target's handler has trackingID 1 and no arBatman.
        CustomTrackableEventHandler panelHandler = panelTarget.AddComponent<CustomTrackableEventHandler>();
        panelHandler.trackingID = 1;
        panelHandler.uiManager = ui;

        ui.vrScene = Add("VRScene", root);
        ui.vrBatman = Add("VRBatman", ui.vrScene);
        ui.vrBatman.AddComponent<AudioSource>();
        ui.vrBatman.transform.localEulerAngles = new Vector3(0, 30, 0);
        // Deactivated on its own, so VRBatman stays hidden when the root becomes active.
        ui.vrBatman.SetActive(false);
        ui.batSwarmAudioSource = Add("BatSwarmAudio", root).AddComponent<AudioSource>();
        ui.vrAmbientSound = new AudioClip { name = "VRAmbient" };
        ui.arAmbientSound = new AudioClip { name = "ARAmbient" };
        ui.batcloudAmbientSound = new AudioClip { name = "BatCloud" };
        ui.easeTypes = iTween.EaseType.easeInOutQuad;

        // The UI: the instruction flow, the controls, and the panels the scripts open.
        GameObject uiRoot = Add("UI", root);
        uiRoot.transform.localPosition = new Vector3(1000, 0, 0);
        // Panel alpha 1 starts visible; 0 starts hidden.
        ui.backgroundPanel = Panel("Background", uiRoot, 1f);
        ui.appInstructionPanel = Panel("AppInstructions", uiRoot, 1f);
        // Invoke builds a button that calls the named UIManager method, here
        // ContinueFromInstructions.
        ui.vrInstructionsButton = Invoke("VRInstructionsButton", ui.appInstructionPanel, ui, "ContinueFromInstructions");
        ui.arInstructionsButton = Invoke("ARInstructionsButton", ui.appInstructionPanel, ui, "ARTransitionOn");
        // The tutorials are plain panels: UIManager only fades their alpha.
        ui.vrTutorialPanel = Add("VRTutorial", uiRoot).AddComponent<UIPanel>();
        ui.vrTutorialPanel.alpha = 0f;
        ui.vrTutorialButton = Invoke("VRTutorialButton", ui.vrTutorialPanel, ui, "ContinueFromSecondTutorial");
        ui.arTutorialPanel = Add("ARTutorial", uiRoot).AddComponent<UIPanel>();
        ui.arTutorialPanel.alpha = 0f;
        ui.arTutorialButton = Invoke("ARTutorialButton", ui.arTutorialPanel, ui, "ARTransitionOff");
        ui.scanframePanel = Panel("ScanFrame", uiRoot, 0f);
        ui.scanframePanel.gameObject.AddComponent<ScanFrame>();
        // The hidden watermark is handed to the screenshot button below.
        UIPanelAddon watermark = Panel("Watermark", uiRoot, 0f);

        UIPanelAddon controls = Panel("ExperienceControls", uiRoot, 1f);
        ui.experienceControlsPanel = controls;
        ui.arButton = Button("ARButton", controls);
        // The AR button acts through an onClick lambda, while the VR button uses a VRModeButton
        // component.
        ui.arButton.onClick = () => ui.ConfigVRMode(false);
        ui.vrButton = Button("VRButton", controls);
        ui.vrButton.gameObject.AddComponent<VRModeButton>().uiManager = ui;
        ui.swarmButton = Button("SwarmButton", controls);
        SwarmButton swarm = ui.swarmButton.gameObject.AddComponent<SwarmButton>();
        swarm.uiManager = ui;
        // The swarm button reaches the board's spawner through this link.
        swarm.batSpawner = spawner;
        ui.batarangButton = Button("BatarangButton", controls);
        ui.grapnelButton = Button("GrapnelButton", controls);
        ui.selfieButton = Button("SelfieButton", controls);
        ui.selfieButtonLabel = Add("SelfieLabel", ui.selfieButton.gameObject).AddComponent<UILabel>();
        ui.swarmButtonInstructionsDescription = Add("SwarmDescription", controls.gameObject).AddComponent<UILabel>();
        ui.swarmButtonInstructionsCallout = Add("SwarmCallout", controls.gameObject).AddComponent<UISprite>();
        ui.selfieButtonInstructionsDescription = Add("SelfieDescription", controls.gameObject).AddComponent<UILabel>();
        ui.selfieButtonInstructionsCallout = Add("SelfieCallout", controls.gameObject).AddComponent<UISprite>();
        // The return value is dropped; the button can still be reached by its name.
        Invoke("InstructionsButton", controls, ui, "ReShowInstructions");
        UIButtonAddon shot = Addon("ScreenshotButton", controls, UIButtonAddon.ButtonType.Screenshot);
        shot.screenshotHandler = UIButtonAddon.ScreenshotHandler.TakeScreenshot;
        // The watermark panel is passed along with the capture.
        shot.panel = watermark;

        UIPanelAddon preview = Panel("Preview", uiRoot, 0f);
        // PreviewScreenshot opens the UIPanelAddon on its own object, so it must sit on this
        // preview panel.
        preview.gameObject.AddComponent<PreviewScreenshot>().preview = Add("PreviewImage", preview.gameObject).AddComponent<UITexture>();
        Addon("AcceptButton", preview, UIButtonAddon.ButtonType.Screenshot).screenshotHandler = UIButtonAddon.ScreenshotHandler.AcceptScreenshot;
        Addon("RejectButton", preview, UIButtonAddon.ButtonType.Screenshot).screenshotHandler = UIButtonAddon.ScreenshotHandler.RejectScreenshot;
        foreach (UIButtonAddon.SocialType type in new[] { UIButtonAddon.SocialType.Facebook, UIButtonAddon.SocialType.Twitter,
            UIButtonAddon.SocialType.ShareSheet, UIButtonAddon.SocialType.Email })
        {
            // Names come from the enum's ToString, giving FacebookButton, TwitterButton,
            // ShareSheetButton and EmailButton.
            UIButtonAddon share = Addon(type + "Button", preview, UIButtonAddon.ButtonType.Social);
            share.socialType = type;
            share.socialMessage = "Bats over Gotham";
            share.socialEmailSubject = "The Bat & me";
        }

        // Only this panel, QCARTimeout and Extra get a panel ID; all other panels keep the empty
        // default.
        UIPanelAddon dialog = Panel("Notification", uiRoot, 0f, "Notification");
        dialog.gameObject.AddComponent<UISprite>().width = 400;
        CYTATECNotification notification = dialog.gameObject.AddComponent<CYTATECNotification>();
        notification.title = "Bat-Signal";
        notification.message = "Gotham needs you.";
        notification.numButtons = 2;
        // The listener object logs which notification button was clicked.
        notification.notificationObject = Add("NotificationListener", root);
        notification.notificationObject.AddComponent<NotificationListener>();
        notification.buttonProperties = new List<CYTATECNotiButtonProperties> {
            new CYTATECNotiButtonProperties { title = "Answer", normal = Color.white, hover = new Color(1, 1, 0), pressed = new Color(0.5f, 0.5f, 0) },
            new CYTATECNotiButtonProperties { title = "Ignore", normal = Color.white, hover = new Color(0.8f, 0.8f, 0.8f), pressed = new Color(0.4f, 0.4f, 0.4f) } };
        Add("Title", dialog.gameObject).AddComponent<UILabel>();
        Add("Message", dialog.gameObject).AddComponent<UILabel>();
        GameObject anchor = Add("ButtonAnchor", dialog.gameObject);
        anchor.AddComponent<UIAnchor>();
        GameObject grid = Add("ButtonGrid", anchor);
        grid.AddComponent<UIGrid>();
        // Four button slots are built, while numButtons and buttonProperties describe two.
        for (int i = 1; i <= 4; i++)
        {
            GameObject noteButton = Add("NoteButton" + i, grid);
            noteButton.AddComponent<UISprite>();
            noteButton.AddComponent<Collider>();
            Add("NoteButton" + i + " Label", noteButton).AddComponent<UILabel>();
            noteButton.AddComponent<CYTATECNotificationButton>();
        }
        // This panel is reached only through its ID, so the reference is not kept.
        Panel("QCARTimeout", uiRoot, 0f, "QCARTimeout");

        Notification toast = Add("Toast", uiRoot).AddComponent<Notification>();
        // The out argument writes straight into toast.label. panelAlpha 0 leaves the panel hidden
        // and the label at alpha 1.
        toast.panel = Overlay(toast.gameObject, 0f, out toast.label);
        Activity activity = Add("Activity", uiRoot).AddComponent<Activity>();
        activity.panel = Overlay(activity.gameObject, 0f, out activity.label);
        CameraFlash flash = Add("Flash", uiRoot).AddComponent<CameraFlash>();
        // A UILabel local is needed because an out argument must match the parameter type exactly,
        // and flash.overlay is declared as UIWidget.
        UILabel overlay;
        // panelAlpha 1 sets the label's alpha to 0, so the flash is invisible until Flash animates
        // it from 1 down to 0.
        Overlay(flash.gameObject, 1f, out overlay);
        flash.overlay = overlay;
        LevelLoadFade fade = Add("Fade", uiRoot).AddComponent<LevelLoadFade>();
        // The fade's label also starts at 0; FadeAndLoadLevel raises it to 1 before loading.
        Overlay(fade.gameObject, 1f, out overlay);
        fade.overlay = overlay;

        // One button of each other kind, with what it acts on.
        GameObject mover = Add("Mover", root);
        Add("Destroyable", root);
        Add("Sign", root).AddComponent<Renderer>().sharedMaterial = signMaterial;
        UIPanelAddon extra = Panel("Extra", uiRoot, 0f, "Extra");
        UIButtonAddon closeCurrent = Addon("CloseCurrentButton", extra, UIButtonAddon.ButtonType.ClosePanels);
        // This close button sits inside Extra and closes the panel it belongs to.
        closeCurrent.closeCurrentPanel = true;
        UIPanelAddon buttons = Panel("Buttons", uiRoot, 1f);
        Addon("OpenPanelsButton", buttons, UIButtonAddon.ButtonType.OpenPanels).panels = new[] { extra };
        Addon("ClosePanelsButton", buttons, UIButtonAddon.ButtonType.ClosePanels).panels = new[] { extra };
        // Animated sets pos (0, 1, 0), whose largest component is y, so an AnimateHelper built
        // from it picks direction y.
        Animated(Addon("OpenAnimatedButton", buttons, UIButtonAddon.ButtonType.OpenPanels), extra, AnimateHelper.AnimProtocol.AnimateFrom);
        Animated(Addon("CloseAnimatedButton", buttons, UIButtonAddon.ButtonType.ClosePanels), extra, AnimateHelper.AnimProtocol.AnimateTo);
        UIButtonAddon webLink = Addon("WebLinkButton", buttons, UIButtonAddon.ButtonType.WebLink);
        webLink.webLink = "https://gotham.example/bat-signal";
        // Add's result was dropped at Destroyable, so the object is fetched by name through the
        // indexer.
        Addon("DestroyButton", buttons, UIButtonAddon.ButtonType.DestroyGameObject).gameObj = this["Destroyable"];
        UIButtonAddon pause = Addon("PauseButton", buttons, UIButtonAddon.ButtonType.Pause);
        UIButtonAddon check = Addon("TrackingCheckButton", buttons, UIButtonAddon.ButtonType.ForceTrackingCheck);
        check.panels = new[] { extra };
        check.sendMessageMono = social;
        // The tracking-check button also names a method to call on the social component.
        check.sendMessageMethod = "ChooseImageFromCameraRoll";
        Addon("LoadLevelButton", buttons, UIButtonAddon.ButtonType.LoadLevel).loadLevel = "Gotham";
        UIButtonAddon move = Addon("AnimateButton", buttons, UIButtonAddon.ButtonType.Animate);
        move.gameObj = mover;
        move.pos = new Vector3(0, 50, 0);
        // isToggle marks this as a toggling move of Mover by (0, 50, 0) over 0.5 seconds.
        move.isToggle = true;
        move.animateTime = 0.5f;
        move.animEaseType = iTween.EaseType.linear;
        UIButtonAddon paint = Addon("ColorButton", buttons, UIButtonAddon.ButtonType.SetMaterialColor);
        paint.mat = signMaterial;
        paint.color = new Color(1, 0, 0);
        // Same button type as the next, with enable left at its default; the next sets it true.
        Addon("DisableButtonsButton", buttons, UIButtonAddon.ButtonType.EnableButtons).uiButtonAddons = new[] { webLink, pause };
        UIButtonAddon enable = Addon("EnableButtonsButton", buttons, UIButtonAddon.ButtonType.EnableButtons);
        enable.uiButtonAddons = new[] { webLink, pause };
        enable.enable = true;
        UIButtonAddon note = Addon("NotifyButton", buttons, UIButtonAddon.ButtonType.Notification);
        note.message = "Bats incoming!";
        note.animateTime = 0.5f;
        note.delay = 1f;
        UIButtonAddon play = Addon("PlayAnimationButton", buttons, UIButtonAddon.ButtonType.PlayAnimation);
        play.gameObj = boardTarget;
        // The board target is passed here, while the "wave" clip sits on its child ARBatman.
        play.methodInvoke = "wave";

        // The paged scroll view and its dots; the dots are made first, as the pager finds them.
        GameObject nav = Add("Nav", uiRoot);
        nav.AddComponent<UINav>();
        for (int i = 1; i <= 3; i++)
        {
            UINavDot dot = Add("Dot" + i, nav).AddComponent<UINavDot>();
            dot.checkmark = Add("Dot" + i + " Check", dot.gameObject).AddComponent<UISprite>();
        }
        GameObject pages = Add("Pages", uiRoot);
        // The 300-wide clip region matches the page spacing: the pages sit at x 0, 300 and 600,
        // one per view.
        pages.AddComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, 300, 200);
        pages.AddComponent<UIScrollView>();
        GameObject pageGrid = Add("PageGrid", pages);
        pageGrid.AddComponent<UINavCenterOnChild>();
        for (int i = 0; i < 3; i++) Add("Page" + (i + 1), pageGrid).transform.localPosition = new Vector3(300 * i, 0, 0);

        CYTATECPluginList plugins = Add("Plugins", root).AddComponent<CYTATECPluginList>();
        // Each plugin entry pairs an object with the plugin kind it hosts.
        plugins.pluginList.Add(new CYTATECPluginListData(light, PLUGINS.LIGHT_WITH_LUMINANCE));
        plugins.pluginList.Add(new CYTATECPluginListData(dialog.gameObject, PLUGINS.NOTIFICATIONS));

        // Activating the root wakes every object below it, except those deactivated on their own.
        root.SetActive(true);
    }

    /// <summary>
    /// A null parent leaves the object at top level. Local position is reset after parenting, and
    /// the name is recorded, replacing any earlier entry.
    /// </summary>
    GameObject Add(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        if (parent) go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        built[name] = go;
        return go;
    }

    /// <summary>
    /// The ID defaults to empty for panels not looked up by ID.
    /// </summary>
    UIPanelAddon Panel(string name, GameObject parent, float alpha, string id = "")
    {
        UIPanelAddon panel = Add(name, parent).AddComponent<UIPanelAddon>();
        panel.alpha = alpha;
        panel.panelID = id;
        return panel;
    }

    /// <summary>A panel with one full-screen widget; one of the two is shown when it works.</summary>
    UIPanel Overlay(GameObject go, float panelAlpha, out UILabel widget)
    {
        UIPanel panel = go.AddComponent<UIPanel>();
        panel.alpha = panelAlpha;
        // The widget's alpha is the complement of the panel's: panelAlpha 1 gives 0, and 0 gives
        // 1.
        widget = Add(go.name + "Label", go).AddComponent<UILabel>();
        widget.alpha = 1f - panelAlpha;
        return panel;
    }

    /// <summary>
    /// A collider and sprite go on each button so it can be tapped and drawn.
    /// </summary>
    UIButton Button(string name, Component parent)
    {
        GameObject go = Add(name, parent.gameObject);
        go.AddComponent<Collider>();
        go.AddComponent<UISprite>();
        return go.AddComponent<UIButton>();
    }

    /// <summary>
    /// Like Button, but also adds a child named "&lt;name&gt; Label" and sets the button's type.
    /// </summary>
    UIButtonAddon Addon(string name, Component parent, UIButtonAddon.ButtonType type)
    {
        GameObject go = Add(name, parent.gameObject);
        go.AddComponent<Collider>();
        go.AddComponent<UISprite>();
        Add(name + " Label", go).AddComponent<UILabel>();
        UIButtonAddon button = go.AddComponent<UIButtonAddon>();
        button.buttonType = type;
        return button;
    }

    /// <summary>
    /// The button calls method on target when clicked.
    /// </summary>
    UIButtonAddon Invoke(string name, Component parent, MonoBehaviour target, string method)
    {
        UIButtonAddon button = Addon(name, parent, UIButtonAddon.ButtonType.InvokeMethod);
        button.mono = target;
        button.methodInvoke = method;
        return button;
    }

    /// <summary>
    /// All animated buttons share these values: 0.5 seconds, 80 units of distance, direction from
    /// pos.
    /// </summary>
    static void Animated(UIButtonAddon button, UIPanelAddon panel, AnimateHelper.AnimProtocol protocol)
    {
        button.panels = new[] { panel };
        button.animate = true;
        button.animProtocol = protocol;
        button.animateTime = 0.5f;
        button.pos = new Vector3(0, 1, 0);
        button.animDist = 80f;
    }
}

/// <summary>The notification dialog's listener, the caller's part: logs the button clicked.</summary>
public class NotificationListener : MonoBehaviour
{
    /// <summary>
    /// Receives the clicked button's index from the notification dialog.
    /// </summary>
    void NotificationClicked(int index) { Debug.Log("Notification button " + index + " clicked"); }
}
