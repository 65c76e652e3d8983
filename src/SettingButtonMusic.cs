/*
 * Shows and toggles the music setting: the knob's local x is set to onPosX or offPosX from the
 * kMusicOn preference, and a missing key counts as on.
 */
using UnityEngine;

public class SettingButtonMusic : MonoBehaviour {
    public Transform transButton;
    public float onPosX;
    public float offPosX;

    void Start () {
        UpdateState();
    }

    private void UpdateState() {
        bool isMusicOn = PlayerPrefs.GetInt("kMusicOn", 1) != 0;
        Vector3 localPos = transButton.localPosition;
        localPos.x = isMusicOn ? onPosX : offPosX;
        transButton.localPosition = localPos;
    }

    private void OnClick() {
        bool isMusicOn = PlayerPrefs.GetInt("kMusicOn", 1) != 0;
        PlayerPrefs.SetInt("kMusicOn", isMusicOn ? 0 : 1);
        PlayerPrefs.Save();

        UpdateState();

        // Sends the new state, which is the inverse of the value read before the write.
        SHPlayMusic.SendNotification(!isMusicOn);
    }
}
