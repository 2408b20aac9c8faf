// Replacement of the NGUI members the scripts call (the NGUI kit can't be had here), doing their
// work on the engine stand-in's scene. Nothing is drawn: widgets and panels keep colour, alpha and
// size; a tap or drag arrives as the host's OnPress, OnDrag and OnClick messages.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget { }

/// <summary>A widget that shows a texture.</summary>
public class UITexture : UIWidget
{
    public Texture2D mainTexture;
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
    /// <summary>The clipped area in the panel's space: centre x, y, then width, height.</summary>
    public Vector4 baseClipRegion;
    public Transform cachedTransform { get; private set; }

    protected virtual void Awake() { cachedTransform = transform; }

    /// <summary>Moves the panel's content while its clipped area stays where it is on screen.</summary>
    internal void MoveContent(Vector3 offset)
    {
        transform.localPosition += offset;
        baseClipRegion.x -= offset.x;
        baseClipRegion.y -= offset.y;
    }
}

/// <summary>A disabled button's collider is off, so it takes no tap; a click runs the delegates wired to it.</summary>
public class UIButton : MonoBehaviour
{
    public System.Action onClick;
    bool mIsEnabled = true;

    public bool isEnabled
    {
        get { return mIsEnabled; }
        set
        {
            mIsEnabled = value;
            if (collider) collider.enabled = value;
        }
    }

    void OnClick()
    {
        if (isEnabled && onClick != null) onClick();
    }
}

/// <summary>Lays its active children out in cells, maxPerLine to a row (0: one row).</summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;

    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            int column = maxPerLine > 0 ? i % maxPerLine : i, row = maxPerLine > 0 ? i / maxPerLine : 0;
            child.localPosition = new Vector3(cellWidth * column, -cellHeight * row, child.localPosition.z);
            i++;
        }
    }
}

/// <summary>Keeps its object at its parent's centre, moved by pixelOffset.</summary>
public class UIAnchor : MonoBehaviour
{
    public Vector2 pixelOffset;

    void Update() { transform.localPosition = new Vector3(pixelOffset.x, pixelOffset.y, transform.localPosition.z); }
}

/// <summary>A scroll bar: releasing it ends a drag.</summary>
public class UIProgressBar : MonoBehaviour
{
    public UIScrollView.OnDragNotification onDragFinished;

    void OnPress(bool pressed) { if (!pressed && onDragFinished != null) onDragFinished(); }
}

/// <summary>Dragging moves the panel's content; the momentum is the last drag's movement scaled down.</summary>
public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();
    public OnDragNotification onDragFinished;
    public UIProgressBar horizontalScrollBar;
    public UIProgressBar verticalScrollBar;
    public float momentumAmount = 35f;
    public Vector3 currentMomentum = Vector3.zero;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    void OnDrag(Vector2 delta)
    {
        panel.MoveContent(delta);
        currentMomentum = (Vector3)delta * 0.01f;
    }

    void OnPress(bool pressed) { if (!pressed && onDragFinished != null) onDragFinished(); }
}

/// <summary>Springs a panel's content to a position, then calls onFinished.</summary>
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();
    public OnFinished onFinished;
    public Vector3 target;
    public float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel spring = go.GetComponent<SpringPanel>();
        if (!spring) spring = go.AddComponent<SpringPanel>();
        spring.target = pos;
        spring.strength = strength;
        spring.onFinished = null;
        spring.enabled = true;
        return spring;
    }

    void Update()
    {
        Vector3 next = Vector3.Lerp(transform.localPosition, target, strength * Time.deltaTime);
        if ((next - target).sqrMagnitude < 1e-4f) next = target;
        GetComponent<UIPanel>().MoveContent(next - transform.localPosition);
        if (next != target) return;
        enabled = false;
        if (onFinished != null) onFinished();
    }
}

public static class NGUITools
{
    /// <summary>The component on the object itself or the nearest parent that has one.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go.transform; t; t = t.parent)
        {
            T found = t.GetComponent<T>();
            if (found) return found;
        }
        return null;
    }
}
