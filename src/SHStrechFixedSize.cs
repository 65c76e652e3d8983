using UnityEngine;

/// <summary>
/// Sizes the widget beside it to the UI root's screen size less a fixed margin, along width,
/// height or both. Each time the size changes, changedEvent gets the widget and the change.
/// </summary>
public class SHStrechFixedSize : MonoBehaviour {
	public event StretchFixedSizeChanged changedEvent;

	public StrechType type = StrechType.height;
	/// <summary>
	/// The part of the screen, in UI units, that the widget leaves free.
	/// </summary>
	public Vector2 fixedSize;

	private UIWidget widget;

	void Start() {
		widget = GetComponent<UIWidget>();
	}

	void Update() {
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		float screenHeight = null != root ? root.manualHeight : SHConstant.designHeight;
		float screenWidth = screenHeight * Screen.width / Screen.height;

		Vector2 delta = Vector2.zero;
		if (StrechType.height != type) {
			delta.x = Mathf.RoundToInt(screenWidth - fixedSize.x) - widget.width;
		}
		if (StrechType.width != type) {
			delta.y = Mathf.RoundToInt(screenHeight - fixedSize.y) - widget.height;
		}
		if (Vector2.zero == delta) {
			return;
		}
		widget.width += (int)delta.x;
		widget.height += (int)delta.y;
		if (null != changedEvent) {
			changedEvent(widget, delta);
		}
	}
}
