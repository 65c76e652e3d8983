/*
 * Sets the popup's xIndex and contents to this button's index and the localized gun tip at that
 * index, then activates the popup.
 */
using UnityEngine;

public class WeaponButtonQuestion : MonoBehaviour {
    public int index;
    public PopUpViewInit initScript;

    private void OnClick() {
        initScript.xIndex = index;
        initScript.contents = Localization.instance.Get(PSConstant.gunPropertyTips[index]);
        initScript.gameObject.SetActive(true);
    }
}
