/*
 * Turns its AudioSource on or off to follow the music setting. It reads kMusicOn, where the
 * default 1 means on, when started and enabled, and it listens to a static event that
 * SendNotification raises for every enabled instance.
 */
using UnityEngine;

public class SHPlayMusic : MonoBehaviour {
	
	public AudioSource audioSource;
	
	private static event SettingMusicChanged changedEvent;
	
	public static void SendNotification(bool isOn) {
		if (null != changedEvent) {
			changedEvent(isOn);
		}
	}

	void Start () {
		if (null == audioSource) {
			audioSource = GetComponent<AudioSource>();
		}
		MusicSettingChanged(!(0 == PlayerPrefs.GetInt("kMusicOn",1)));
	}
	
	void OnEnable() {
		changedEvent += MusicSettingChanged;
		MusicSettingChanged(!(0 == PlayerPrefs.GetInt("kMusicOn",1)));
	}
	
	void OnDisable() {
		// Unsubscribing keeps the static event from calling disabled or destroyed instances.
		changedEvent -= MusicSettingChanged;
	}

	private void MusicSettingChanged(bool isOn) {
		if (null != audioSource) {
			audioSource.enabled = isOn;
		}
	}
}
