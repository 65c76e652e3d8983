/*
 * Buys one repair kit for SHDataShare.Instance.repair.price Coins, or offers to open the money
 * shop when Coins fall short.
 */
using UnityEngine;

public class ToolsRepairBuy : MonoBehaviour {
    private void OnClick() {
        if (SHDataShare.Instance.rcvLogin.game.Coins >= (ulong)SHDataShare.Instance.repair.price) {
            // The kit is added and the price is debited before a single SaveGame.
            SHDataShare.Instance.rcvLogin.game.Repairs++;
            SHDataShare.Instance.rcvLogin.game.Coins -= (ulong)SHDataShare.Instance.repair.price;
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
            // Yes opens the shop on its money page.
            SHUtility.PopShopDlg(PSPriceType.Money);
        }
    }
}
