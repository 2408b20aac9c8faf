/*
 * Springs an NGUI scroll view so that whichever child of this object lies nearest the panel's
 * center is centered, and marks the matching dot in a UINav. Recenter runs on enable and after
 * each drag. The first time it finds a parent UIScrollView, it registers itself as the
 * drag-finished handler of the view and its scroll bars. Without a parent UIScrollView it logs a
 * warning and disables itself.
 */
using UnityEngine;
	
[AddComponentMenu("NGUI/UINavCenterOnChild")]
public class UINavCenterOnChild : MonoBehaviour {
	public SpringPanel.OnFinished onFinished;

	private UIScrollView mDrag;
	private GameObject mCenteredObject;
	private UINav nav {get; set; }
	public float springStrength = 8f;
	
	public GameObject centeredObject { get { return mCenteredObject; } }
	private int centeredIndex { get; set; }
	private int childCount { get; set; }

	void OnEnable () {
		if(nav == null){
			nav = FindObjectOfType(typeof(UINav)) as UINav;
		}
		Recenter();
	}
	
	void OnDragFinished () { if (enabled) Recenter(); }
	
	public void Recenter () {
		if (mDrag == null)
		{
			mDrag = NGUITools.FindInParents<UIScrollView>(gameObject);
			
			if (mDrag == null)
			{
				Debug.LogWarning(GetType() + " requires " + typeof(UIScrollView) + " on a parent object in order to work", this);
				enabled = false;
				return;
			}

			mDrag.onDragFinished = OnDragFinished;
			
			if (mDrag.horizontalScrollBar != null)
				mDrag.horizontalScrollBar.onDragFinished = OnDragFinished;
			
			if (mDrag.verticalScrollBar != null)
				mDrag.verticalScrollBar.onDragFinished = OnDragFinished;
		}
		
		if (mDrag.panel == null) return;
		
		// Calculate the panel's center in world coordinates
		Vector4 clip = mDrag.panel.baseClipRegion;
		Transform dt = mDrag.panel.cachedTransform;
		Vector3 panelCenter = dt.localPosition;
		// The clip region's x and y offset the panel's local position before it is converted to
		// world space.
		panelCenter.x += clip.x;
		panelCenter.y += clip.y;
		panelCenter = dt.parent.TransformPoint(panelCenter);
		
		// Offset this value by the momentum
		Vector3 pickingPoint = panelCenter - mDrag.currentMomentum * (mDrag.momentumAmount * 0.1f);
		// The picking point was pulled back against momentum, scaled by a tenth of momentumAmount,
		// toward where the drag was heading. Momentum is then zeroed.
		mDrag.currentMomentum = Vector3.zero;
		
		float min = float.MaxValue;
		Transform closest = null;
		Transform trans = transform;
		childCount = transform.childCount;
		
		// Determine the closest child
		for (int i = 0, imax = trans.childCount; i < imax; ++i)
		{
			Transform t = trans.GetChild(i);
			float sqrDist = Vector3.SqrMagnitude(t.position - pickingPoint);
			
			// A strict less-than means the earliest child wins a tie. centeredIndex records that
			// child's sibling index.
			if (sqrDist < min)
			{
				min = sqrDist;
				closest = t;
				centeredIndex = i;
			}
		}
		
		// If a child was found, center on it
		if (closest != null)
		{
			mCenteredObject = closest.gameObject;
			
			// Figure out the difference between the chosen child and the panel's center in local coordinates
			Vector3 cp = dt.InverseTransformPoint(closest.position);
			Vector3 cc = dt.InverseTransformPoint(panelCenter);
			Vector3 localOffset = cp - cc;
			
			// Spring the panel to this calculated position
			SpringPanel.Begin(mDrag.gameObject, dt.localPosition - localOffset, springStrength).onFinished = onFinished;
			// The dot index is the child's sibling index, so dots are matched to children by
			// order.
			nav.SetDotActive(centeredIndex);

			if(nav.childCount < childCount)
			{
				Debug.LogWarning("You have too many Panels and not enough UINavDot Objects, you need to add one!");
			}
		}
		else
		{
			mCenteredObject = null;
		}
	}
}
