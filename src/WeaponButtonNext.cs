/*
 * Opens the tools dialog a short delay after a click. PopWarningDlg is a confirm box that opens
 * the same dialog if the player picks Yes.
 */
using UnityEngine;

public class WeaponButtonNext : MonoBehaviour {
    /// <summary>
    /// Seconds to wait before DelayNext runs.
    /// </summary>
    [HideInInspector] public float delay = 0.8f;

    private void OnClick() {
        // Clicks while the delayed call is still pending are ignored, so only one dialog opens per
        // wait.
        if (!IsInvoking("DelayNext")) {
            Invoke("DelayNext", delay);
        }
    }

    private void DelayNext() {
        SHUtility.PopToolsDlg();
    }

    private void SHMessageBoxCallback(SHButton button) {
        if (button == SHButton.Yes) {
            SHUtility.PopToolsDlg();
        }
    }

    private void PopWarningDlg() {
        SHMessageBox.ShowMessageBox(
            Localization.instance.Get("Warning"),
            Localization.instance.Get("The weapon combat power of your current equipment is not enough to challenge this level.suggest you use the recommended weapon.Forcibly continue or not?"),
            Localization.instance.Get("YES"),
            Localization.instance.Get("NO"),
            SHMessageBoxCallback,
            (uint)(SHButton.Yes | SHButton.No));
    }
}
