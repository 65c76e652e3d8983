/*
 * Buys the next missile cooldown level for Coins, or offers to open the money shop when Coins fall
 * short.
 */
using UnityEngine;

public class ToolsMIssleCDUpgrade : MonoBehaviour {
    public ToolMissile propertyScript;

    void Start () {
        if (null == propertyScript) {
            // Finds the nearest ToolMissile up the hierarchy when none is assigned.
            propertyScript = NGUITools.FindInParents<ToolMissile>(gameObject);
        }
    }

    private void OnClick() {
        double cost = propertyScript.NextCdCost();
        if (SHDataShare.Instance.rcvLogin.game.Coins >= cost) {
            // The cost is read first; UpgradeToNextCD then raises the level and saves, and after
            // that Coins are reduced and saved again.
            propertyScript.UpgradeToNextCD();
            SHDataShare.Instance.rcvLogin.game.Coins -= (ulong)cost;
            SHDataShare.Instance.SaveGame();
        } else {
            SHMessageBox.ShowMessageBox(
                Localization.instance.Get("Tips"),
                Localization.instance.Get("You don't have enough cash Do you want to buy some?"),
                Localization.instance.Get("OK"),
                Localization.instance.Get("Cancel"),
                SHMessageBoxCallback,
                (uint)(SHButton.Yes | SHButton.No));
        }
    }

    private void SHMessageBoxCallback(SHButton button) {
        if (button == SHButton.Yes) {
            SHUtility.PopShopDlg(PSPriceType.Money);
        }
    }
}
