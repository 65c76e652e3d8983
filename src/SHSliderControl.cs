using UnityEngine;

/// <summary>
/// Sits beside a UISlider: starts it at the value saved under prefsKey, saves each new value and
/// raises valueChangedEvent. The default key is the aiming sensitivity.
/// </summary>
public class SHSliderControl : MonoBehaviour {
	public event SliderValueChanged valueChangedEvent;

	public string prefsKey = SHConstant.kSensitivity;
	public float defaultValue = 0.5f;

	private UISlider slider;
	private float lastValue;

	void Start() {
		slider = GetComponent<UISlider>();
		slider.value = PlayerPrefs.GetFloat(prefsKey, defaultValue);
		lastValue = slider.value;
	}

	void Update() {
		if (slider.value == lastValue) {
			return;
		}
		lastValue = slider.value;
		PlayerPrefs.SetFloat(prefsKey, lastValue);
		PlayerPrefs.Save();
		if (null != valueChangedEvent) {
			valueChangedEvent(slider);
		}
	}
}
