/*
 * Handles a press on a shop bar for the item held by ShopBarInit. Items of type gold are bought
 * through DDIAP, and the purchase callback credits Gems or Coins and then saves. Other items are
 * paid for in Gems and become Coins only after the player picks Yes in a confirm box.
 * SHDataShare.SaveGame follows each credit or debit.
 */
using UnityEngine;

public class ShopBarBuy : MonoBehaviour {
    public ShopBarInit initScript;

    private void OnPress(bool pressed) {
        // Acts on press-down only, not on release.
        if (pressed) {
            if (initScript.item.type == CurrencyType.gold) {
                IapPurchase();
            } else {
                // Gems are checked here, before the dialog, but SHMessageBoxCallback makes the
                // debit later without checking again.
                if (SHDataShare.Instance.rcvLogin.game.Gems >= initScript.item.cost) {
                    SHMessageBox.ShowMessageBox(
                        Localization.instance.Get("Confirm?"),
                        string.Format(Localization.instance.Get("would you like to convert {0} golds into {1} cash?"), initScript.item.cost, initScript.item.value),
                        Localization.instance.Get("OK"),
                        Localization.instance.Get("Cancel"),
                        SHMessageBoxCallback,
                        (uint)(SHButton.Yes | SHButton.No));
                } else {
                    SHMessageBox.ShowMessageBox(Localization.instance.Get("Tips"), Localization.instance.Get("You don't have enough gold."), Localization.instance.Get("OK"), null, null);
                }
            }
        }
    }

    private void IapPurchase() {
        DDIAP.startConsumptionPurchase(initScript.item.iapKey, PurchaseDidFinishedCallback);
    }

    private void SHMessageBoxCallback(SHButton button) {
        if (button == SHButton.Yes) {
            SHDataShare.Instance.rcvLogin.game.Gems -= (ulong)initScript.item.cost;
            SHDataShare.Instance.rcvLogin.game.Coins += initScript.item.value;

            SHDataShare.Instance.SaveGame();
        }
    }

    private void PurchaseDidFinishedCallback(string error, string receipt, string order) {
        // If error, receipt and order are all null, the callback returns with no message and no
        // credit.
        if (error == null && receipt == null && order == null) { return; }

        if (string.IsNullOrEmpty(error)) {
            // This branch is reached only for gold-type items, so item.value goes to Gems; the
            // Coins branch covers every other type.
            if (initScript.item.type == CurrencyType.gold) {
                SHDataShare.Instance.rcvLogin.game.Gems += initScript.item.value;
            } else {
                SHDataShare.Instance.rcvLogin.game.Coins += initScript.item.value;
            }

            SHDataShare.Instance.SaveGame();

            SHMessageBox.ShowMessageBox(Localization.instance.Get("Congratulations"), Localization.instance.Get("Thanks for your purchase!"), Localization.instance.Get("OK"), null, null);
        } else {
            SHMessageBox.ShowMessageBox(Localization.instance.Get("Purchase failed!"), error, Localization.instance.Get("OK"), null, null);
        }
    }
}
