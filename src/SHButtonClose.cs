using UnityEngine;

/// <summary>
/// A dialog button: a click closes its dialog through SHDialogQueue, then tells callback which
/// button it is. While the component is disabled a click does nothing.
/// </summary>
public class SHButtonClose : MonoBehaviour {
	public SHButton button = SHButton.Close;
	/// <summary>
	/// The dialog to close; when not set, the ancestor right under the NGUI anchor.
	/// </summary>
	public GameObject dialog;
	public SHMessageBoxDelegate callback;

	void OnClick() {
		if (!enabled) {
			return;
		}
		SHDialogQueue.SendDialogCloseNotification(null != dialog ? dialog : FindDialog());
		if (null != callback) {
			callback(button);
		}
	}

	private GameObject FindDialog() {
		GameObject anchorObject = GameObject.Find(SHConstant.pathNguiAnchor);
		Transform anchor = null != anchorObject ? anchorObject.transform : null;
		Transform dialogTrans = transform;
		while (null != dialogTrans.parent && anchor != dialogTrans.parent) {
			dialogTrans = dialogTrans.parent;
		}
		return dialogTrans.gameObject;
	}
}
