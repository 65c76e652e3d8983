/*
 * Buys the next armor level for Gems when clicked, or offers to open the gold shop when Gems fall
 * short.
 */
using UnityEngine;

public class ToolsArmorUpgrade : MonoBehaviour {
    public ToolArmor propertyScript;

    void Start () {
        if (null == propertyScript) {
            // Falls back to the nearest ToolArmor up the hierarchy when none is set in the
            // inspector.
            propertyScript = NGUITools.FindInParents<ToolArmor>(gameObject);
        }
    }

    private void OnClick() {
        double cost = propertyScript.NextLevelCost();
        if (SHDataShare.Instance.rcvLogin.game.Gems >= cost) {
            // The cost is read before the level changes; the level is then raised and saved, and
            // only after that are Gems deducted and saved again.
            propertyScript.UpgradeToNextLevel();
            SHDataShare.Instance.rcvLogin.game.Gems -= (ulong)cost;
            SHDataShare.Instance.SaveGame();
        } else {
            SHMessageBox.ShowMessageBox(
                Localization.instance.Get("Tips"),
                Localization.instance.Get("You don't have enough golds. Do you want to buy some?"),
                Localization.instance.Get("OK"),
                Localization.instance.Get("Cancel"),
                SHMessageBoxCallback,
                (uint)(SHButton.Yes | SHButton.No));
        }
    }

    private void SHMessageBoxCallback(SHButton button) {
        if (button == SHButton.Yes) {
            SHUtility.PopShopDlg(PSPriceType.Gold);
        }
    }
}
