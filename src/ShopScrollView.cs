/*
 * Keeps the shop scroll area in step with a stretching widget. When that widget's height changes
 * by delta.y, the items and the scroll bar move up by half of it, and the clip height and the bar
 * background grow by all of it.
 */
using UnityEngine;

public class ShopScrollView : MonoBehaviour {
    public UIPanel scrollView;
    public UIScrollBar scrollBar;
    public Transform itemsTrans;
    public SHStrechFixedSize strechFixed;

    private UIGrid grid;

    public static PSPriceType type = PSPriceType.Gold;

    void Awake() {
        strechFixed.changedEvent += StretchFixedSizeChangedCallback;
    }

	void Start () {
        grid = itemsTrans.GetComponent<UIGrid>();
	}

    private void StretchFixedSizeChangedCallback(UIWidget widget, Vector2 delta) {
        if (delta.y == 0) { return; }

        Vector3 localPos = itemsTrans.localPosition;
        // Example: delta.y 40 moves the items and the bar up 20 and adds 40 to the clip height and
        // the background.
        localPos.y += delta.y / 2f;
        itemsTrans.localPosition = localPos;

        // The size event can fire before Start has fetched the grid, so grid may still be null
        // here.
        if (null != grid) {
            grid.Reposition();
        }

        Vector4 vec = scrollView.clipRange;
        vec.w += delta.y;
        scrollView.clipRange = vec;

        localPos = scrollBar.transform.localPosition;
        localPos.y += delta.y / 2f;
        scrollBar.transform.localPosition = localPos;

        scrollBar.background.height += (int)delta.y;
    }
}
