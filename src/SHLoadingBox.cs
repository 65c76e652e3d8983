using UnityEngine;

/// <summary>
/// The waiting box (prefab Prefabs/UI/LoadingBox); one at a time. It closes itself when its time
/// is up or its cancel button is pressed, and then tells the cancel callback.
/// </summary>
public class SHLoadingBox : MonoBehaviour {
	private const string pathPrefab = "Prefabs/UI/LoadingBox";

	public UILabel titleLabel;
	public UILabel messageLabel;
	public SHButtonClose cancelButton;

	private float timeout;
	private float pastTime;
	private SHLoadingBoxCancelled cancelled;

	private static SHLoadingBox current;

	/// <summary>
	/// A timeout of 0 or less waits until DestroyLoadingBox.
	/// </summary>
	public static void ShowLoadingBox(string title, string message, float timeout, SHLoadingBoxCancelled cancelled, bool cancelable) {
		DestroyLoadingBox();
		GameObject dialog = Object.Instantiate(Resources.Load(pathPrefab)) as GameObject;
		SHLoadingBox box = dialog.GetComponent<SHLoadingBox>();
		box.titleLabel.text = title;
		box.messageLabel.text = message;
		box.timeout = timeout;
		box.cancelled = cancelled;
		box.cancelButton.button = SHButton.Close;
		box.cancelButton.dialog = dialog;
		box.cancelButton.callback += box.CancelButtonCallback;
		box.cancelButton.gameObject.SetActive(cancelable);
		current = box;
		// In front of any message box, which comes back when this one closes.
		SHMessageBox.ShareQueue.InsertDialogToFront(dialog, SHConstant.depthMessageDialog + 1);
	}

	public static void DestroyLoadingBox() {
		if (null != current) {
			SHDialogQueue.SendDialogCloseNotification(current.gameObject);
			current = null;
		}
	}

	void Update() {
		if (timeout <= 0 || this != current) {
			return;
		}
		pastTime += Time.deltaTime;
		if (pastTime >= timeout) {
			DestroyLoadingBox();
			Cancelled();
		}
	}

	private void CancelButtonCallback(SHButton button) {
		if (this == current) {
			current = null;
		}
		Cancelled();
	}

	private void Cancelled() {
		timeout = 0;
		if (null != cancelled) {
			cancelled();
		}
	}
}
