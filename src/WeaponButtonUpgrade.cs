/*
 * Buys the next level of a weapon property through the parent WeaponPropertyInit. It pays in Coins
 * or Gems according to the gun's PriceType, and on a shortfall it offers to open the shop page for
 * that currency.
 */
using UnityEngine;

public class WeaponButtonUpgrade : MonoBehaviour {

    public WeaponPropertyInit propertyScript;

    void Start () {
        if (null == propertyScript) {
            // Used when no WeaponPropertyInit is assigned in the inspector.
            propertyScript = NGUITools.FindInParents<WeaponPropertyInit>(gameObject);
        }
    }

    private void OnClick() {
        // The cost is read before UpgradeToNextLevel runs, and that same amount is later debited
        // as a ulong.
        double cost = propertyScript.NextLevelCost();
        SHUserGame game = SHDataShare.Instance.rcvLogin.game;
        PSPriceType priceType = propertyScript.weaponScript.Gun.PriceType;
        // Example: a Gold gun with cost 30 and 25 Gems fails this test and shows the golds dialog,
        // whatever Coins holds.
        if ((PSPriceType.Money == priceType && game.Coins >= cost)
                || (PSPriceType.Gold == priceType && game.Gems >= cost)) {
            propertyScript.UpgradeToNextLevel();
            if (PSPriceType.Money == priceType) {
                SHDataShare.Instance.rcvLogin.game.Coins -= (ulong)cost;
            } else {
                SHDataShare.Instance.rcvLogin.game.Gems -= (ulong)cost;
            }
            SHDataShare.Instance.SaveGame();
        } else if (PSPriceType.Money == priceType) {
            SHMessageBox.ShowMessageBox(
                Localization.instance.Get("Tips"),
                Localization.instance.Get("You don't have enough cash Do you want to buy some?"),
                Localization.instance.Get("OK"),
                Localization.instance.Get("Cancel"),
                SHMessageBoxCallback,
                (uint)(SHButton.Yes | SHButton.No));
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
            // Reads PriceType again when the answer arrives, to pick the shop page.
            SHUtility.PopShopDlg(propertyScript.weaponScript.Gun.PriceType);
        }
    }
}
