using UnityEngine;

/// <summary>
/// The message box dialog (prefab Prefabs/UI/MessageBox). Message boxes have their own queue, so
/// they show over the open dialog, one at a time.
/// </summary>
public class SHMessageBox : MonoBehaviour {
	private const string pathPrefab = "Prefabs/UI/MessageBox";

	public UILabel titleLabel;
	public UILabel messageLabel;
	public UILabel yesLabel;
	public UILabel noLabel;
	public SHButtonClose yesButton;
	public SHButtonClose noButton;
	public SHButtonClose closeButton;

	private static SHDialogQueue m_shareQueue;

	public static SHDialogQueue ShareQueue {
		get {
			if (null == m_shareQueue) {
				m_shareQueue = new SHDialogQueue();
			}
			return m_shareQueue;
		}
	}

	/// <summary>
	/// buttons is a mask of SHButton values: the buttons shown. The default, Yes and Close, suits
	/// a plain notice. callback gets the button pressed, after the box has closed.
	/// </summary>
	public static void ShowMessageBox(string title, string message, string yes, string no = null, SHMessageBoxDelegate callback = null, uint buttons = (uint)(SHButton.Yes | SHButton.Close)) {
		GameObject dialog = Object.Instantiate(Resources.Load(pathPrefab)) as GameObject;
		SHMessageBox box = dialog.GetComponent<SHMessageBox>();
		box.titleLabel.text = title;
		box.messageLabel.text = message;
		box.yesLabel.text = yes;
		box.noLabel.text = null != no ? no : string.Empty;
		SetupButton(box.yesButton, SHButton.Yes, buttons, callback);
		SetupButton(box.noButton, SHButton.No, buttons, callback);
		SetupButton(box.closeButton, SHButton.Close, buttons, callback);
		ShareQueue.AddDialog(dialog, SHConstant.depthMessageDialog);
	}

	private static void SetupButton(SHButtonClose button, SHButton value, uint buttons, SHMessageBoxDelegate callback) {
		button.button = value;
		button.gameObject.SetActive(0 != (buttons & (uint)value));
		if (null != callback) {
			button.callback += callback;
		}
	}
}
