// Stand-in of the Vuforia (QCAR) SDK and its device side (the phone's camera and tracker can't run
// here). The camera frame is whatever colour the host feeds it; while the camera runs, that frame is
// the screen's video background. A target is seen while the host points the camera at it, tracking
// is enabled (QCARBehaviour) and the camera is started.
using System.Collections.Generic;
using UnityEngine;

public interface ITrackerEventHandler
{
    void OnInitialized();
    void OnTrackablesUpdated();
}

public interface ITrackableEventHandler
{
    void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
}

public class QCARBehaviour : MonoBehaviour
{
    readonly List<ITrackerEventHandler> handlers = new List<ITrackerEventHandler>();
    bool initialized;

    public void RegisterTrackerEventHandler(ITrackerEventHandler handler, bool callOnInitializedImmediately)
    {
        handlers.Add(handler);
        if (initialized && callOnInitializedImmediately) handler.OnInitialized();
    }

    void Update()
    {
        if (!initialized)
        {
            initialized = true;
            foreach (ITrackerEventHandler h in handlers.ToArray()) h.OnInitialized();
        }
        foreach (ITrackerEventHandler h in handlers.ToArray()) h.OnTrackablesUpdated();
    }

    /// <summary>Redraws the video background: the camera's frame while it runs.</summary>
    public void ResetClearBuffers() { CameraDevice.Instance.DrawBackground(); }
}

public class CameraDevice
{
    public enum CameraDirection { CAMERA_DEFAULT, CAMERA_BACK }
    public enum CameraDeviceMode { MODE_DEFAULT }

    public const int FrameWidth = 640, FrameHeight = 480;
    static CameraDevice instance;
    public static CameraDevice Instance { get { return instance ?? (instance = new CameraDevice()); } }
    internal static void Reset() { instance = null; }

    readonly HashSet<Image.PIXEL_FORMAT> formats = new HashSet<Image.PIXEL_FORMAT>();
    bool initialized;
    CameraDirection direction;
    Color frame = Color.black;
    public bool isStarted { get; private set; }

    /// <summary>The host: the colour the camera sees from now on.</summary>
    public void Feed(Color color)
    {
        frame = color;
        DrawBackground();
    }

    internal void DrawBackground() { if (isStarted) GL.Clear(false, true, frame); }

    public bool Init(CameraDirection cameraDirection)
    {
        if (initialized) return false;
        initialized = true;
        direction = cameraDirection;
        return true;
    }

    public bool Deinit()
    {
        if (isStarted) return false;
        initialized = false;
        return true;
    }

    public bool SelectVideoMode(CameraDeviceMode mode) { return initialized; }

    public bool Start()
    {
        if (!initialized) return false;
        isStarted = true;
        DrawBackground();
        return true;
    }

    public bool Stop()
    {
        bool wasStarted = isStarted;
        isStarted = false;
        return wasStarted;
    }

    public CameraDirection GetCameraDirection() { return direction; }

    public bool SetFrameFormat(Image.PIXEL_FORMAT format, bool enabled)
    {
        if (enabled) formats.Add(format); else formats.Remove(format);
        return true;
    }

    /// <summary>The current frame, only while the camera runs and in a format asked for before.</summary>
    public Image GetCameraImage(Image.PIXEL_FORMAT format)
    {
        return isStarted && formats.Contains(format) ? new Image(format, frame, FrameWidth, FrameHeight) : null;
    }
}

public class Image
{
    public enum PIXEL_FORMAT { RGB888 }

    public byte[] Pixels { get; private set; }
    public int Width { get; private set; }
    public int Height { get; private set; }

    /// <summary>A frame of one colour; RGB888 holds a pixel in three bytes, red first.</summary>
    internal Image(PIXEL_FORMAT format, Color color, int width, int height)
    {
        Width = width;
        Height = height;
        byte[] rgb = { (byte)(Mathf.Clamp01(color.r) * 255 + 0.5f), (byte)(Mathf.Clamp01(color.g) * 255 + 0.5f), (byte)(Mathf.Clamp01(color.b) * 255 + 0.5f) };
        Pixels = new byte[width * height * 3];
        for (int i = 0; i < Pixels.Length; i++) Pixels[i] = rgb[i % 3];
    }
}

public class TrackerManager
{
    static readonly TrackerManager instance = new TrackerManager();
    readonly StateManager stateManager = new StateManager();
    public static TrackerManager Instance { get { return instance; } }
    public StateManager GetStateManager() { return stateManager; }
}

public class StateManager
{
    /// <summary>The trackables the camera sees now.</summary>
    public IEnumerable<TrackableBehaviour> GetActiveTrackableBehaviours()
    {
        return System.Array.FindAll(Object.FindObjectsOfType<TrackableBehaviour>(), t => t.CurrentStatus == TrackableBehaviour.Status.TRACKED);
    }
}

public class TrackableBehaviour : MonoBehaviour
{
    public enum Status { UNKNOWN, NOT_FOUND, DETECTED, TRACKED }

    public string mTrackableName = string.Empty;
    /// <summary>The host: whether the camera points at this target.</summary>
    public bool inView;
    readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

    public string TrackableName { get { return mTrackableName; } }
    public Status CurrentStatus { get; private set; }

    public void RegisterTrackableEventHandler(ITrackableEventHandler handler) { handlers.Add(handler); }

    void Update()
    {
        QCARBehaviour qcar = FindObjectOfType<QCARBehaviour>();
        Status status = inView && qcar && qcar.enabled && CameraDevice.Instance.isStarted ? Status.TRACKED : Status.NOT_FOUND;
        if (status == CurrentStatus) return;
        Status previous = CurrentStatus;
        CurrentStatus = status;
        foreach (ITrackableEventHandler h in handlers.ToArray()) h.OnTrackableStateChanged(previous, status);
    }
}

public class ImageTargetBehaviour : TrackableBehaviour { }
public class MarkerBehaviour : TrackableBehaviour { }
public class MultiTargetBehaviour : TrackableBehaviour { }

/// <summary>Shows the target's child renderers and colliders while it is tracked, hides them when lost.</summary>
public class DefaultTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
    TrackableBehaviour mTrackableBehaviour;

    protected virtual void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour) mTrackableBehaviour.RegisterTrackableEventHandler(this);
    }

    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        if (newStatus == TrackableBehaviour.Status.DETECTED || newStatus == TrackableBehaviour.Status.TRACKED) OnTrackingFound();
        else OnTrackingLost();
    }

    protected virtual void OnTrackingFound() { Show(true); }
    protected virtual void OnTrackingLost() { Show(false); }

    void Show(bool visible)
    {
        foreach (Renderer r in GetComponentsInChildren<Renderer>(true)) r.enabled = visible;
        foreach (Collider c in GetComponentsInChildren<Collider>(true)) c.enabled = visible;
    }
}
