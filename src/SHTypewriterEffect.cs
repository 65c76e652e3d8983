using UnityEngine;

/// <summary>
/// Types its label's text out once enabled: the text is taken away and comes back a few characters
/// each frame. NGUI colour tags such as [A50202] and [-] come out whole.
/// </summary>
public class SHTypewriterEffect : MonoBehaviour {
	public float charsPerSecond = 30f;

	private UILabel label;
	private string fullText;
	private float typed;
	private int shown;

	void OnEnable() {
		if (null == label) {
			label = GetComponent<UILabel>();
		}
		fullText = label.text;
		typed = 0f;
		shown = 0;
		label.text = string.Empty;
	}

	void Update() {
		typed += charsPerSecond * Time.deltaTime;
		while (shown < fullText.Length && shown < (int)typed) {
			shown = NextCharEnd(shown);
		}
		label.text = fullText.Substring(0, shown);
		if (shown >= fullText.Length) {
			enabled = false;
		}
	}

	/// <summary>
	/// The end of the character at index, taking a colour tag with the character after it.
	/// </summary>
	private int NextCharEnd(int index) {
		while (index < fullText.Length && '[' == fullText[index]) {
			int close = fullText.IndexOf(']', index);
			if (close < 0) {
				break;
			}
			index = close + 1;
		}
		return Mathf.Min(index + 1, fullText.Length);
	}
}
