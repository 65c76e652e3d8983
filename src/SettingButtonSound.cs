/*
 * Toggles the kSoundOn preference on each click and shows it in two places: the knob's x position,
 * and NGUI's global sound volume set to 1 or 0.
 */
using UnityEngine;

public class SettingButtonSound : MonoBehaviour {
    public Transform transButton;
    public float onPosX;
    public float offPosX;

    void Start () {
        // The knob's scene x becomes the on position and overrides the inspector value, so the
        // knob must be placed in its on spot in the scene.
        onPosX = transButton.localPosition.x;
        UpdateState();
    }

    private void UpdateState() {
        bool isSoundOn = PlayerPrefs.GetInt("kSoundOn", 1) != 0;
        Vector3 localPos = transButton.localPosition;
        localPos.x = isSoundOn ? onPosX : offPosX;
        transButton.localPosition = localPos;
        NGUITools.soundVolume = isSoundOn ? 1f : 0f;
    }

    private void OnClick() {
        bool isSoundOn = PlayerPrefs.GetInt("kSoundOn", 1) != 0;
        PlayerPrefs.SetInt("kSoundOn", isSoundOn ? 0 : 1);
        PlayerPrefs.Save();

        UpdateState();
    }
}
