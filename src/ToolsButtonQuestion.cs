/*
 * Opens the shared help popup with the localized tip for this button's index, taken from the tip
 * table that matches its tool type.
 */
using UnityEngine;

public class ToolsButtonQuestion : MonoBehaviour {
    public int index;
    public ToolType type;
    public PopUpViewInit initScript;

    private void OnClick() {
        // index must be valid in the chosen tip array; a type with no case leaves contents
        // unchanged.
        initScript.xIndex = index;
        switch (type) {
            case ToolType.armor:
                initScript.contents = Localization.instance.Get(PSConstant.armorPropertyTips[index]);
                break;
            case ToolType.missle:
                initScript.contents = Localization.instance.Get(PSConstant.misslePropertyTips[index]);
                break;
            case ToolType.repaire:
                initScript.contents = Localization.instance.Get(PSConstant.repairePropertyTips[index]);
                break;
        }
        initScript.gameObject.SetActive(true);
    }
}
