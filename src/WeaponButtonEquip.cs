/*
 * Buys or equips the gun held by the parent WeaponInit. Clicking an owned gun equips it. Otherwise
 * the gun is bought if Coins or Gems, as its PriceType says, cover the price; its price display is
 * then destroyed and it is equipped at once. Equipping stores the gun id in the long-gun or
 * short-gun preference, and it sends WeaponInit's change notification only when the stored id
 * differs.
 */
using UnityEngine;

public class WeaponButtonEquip : MonoBehaviour {
    public WeaponInit initScript;

    void Start () {
        if (null == initScript) {
            // Falls back to the nearest WeaponInit in the parents when none is assigned.
            initScript = NGUITools.FindInParents<WeaponInit>(gameObject);
        }
    }

    private void Equip() {
        if (SHUtility.HasOwnTheGun(initScript.Gun.gunID)) {
            // Any gunType other than Long is stored in the short-gun slot.
            if (GunType.Long == initScript.Gun.gunType) {
                // A missing key reads as -1, so the first equip of any gun id other than -1 counts
                // as a change; re-equipping the current gun saves and notifies nothing.
                if (PlayerPrefs.GetInt("prefs_longGunID", -1) != initScript.Gun.gunID) {
                    PlayerPrefs.SetInt("prefs_longGunID", initScript.Gun.gunID);
                    PlayerPrefs.Save();

                    WeaponInit.SendGunChangedNotification(initScript.Gun);
                }
            } else {
                if (PlayerPrefs.GetInt("prefs_shortGunID", -1) != initScript.Gun.gunID) {
                    PlayerPrefs.SetInt("prefs_shortGunID", initScript.Gun.gunID);
                    PlayerPrefs.Save();

                    WeaponInit.SendGunChangedNotification(initScript.Gun);
                }
            }
        } else {
            Debug.LogError(">>>You must buy it first before equipping.");
        }
    }

    private void OnClick() {
        if (SHUtility.HasOwnTheGun(initScript.Gun.gunID)) {
            Equip();
        } else {
            SHUserGame game = SHDataShare.Instance.rcvLogin.game;
            // Only the currency named by PriceType is checked; e.g. a Money gun with moneyPrice
            // 500 needs at least 500 Coins, whatever Gems holds.
            if ((PSPriceType.Money == initScript.Gun.PriceType && game.Coins >= initScript.Gun.moneyPrice)
                || (PSPriceType.Gold == initScript.Gun.PriceType && game.Gems >= initScript.Gun.goldPrice)) {
                SHUtility.AddTheGun(initScript.Gun);
                if (PSPriceType.Money == initScript.Gun.PriceType) {
                    SHDataShare.Instance.rcvLogin.game.Coins -= (ulong)initScript.Gun.moneyPrice;
                } else {
                    SHDataShare.Instance.rcvLogin.game.Gems -= (ulong)initScript.Gun.goldPrice;
                }
                SHDataShare.Instance.SaveGame();

                // Destroys the price icon and label objects now that the gun is owned.
                Destroy(initScript.currencyIcon);
                Destroy(initScript.weaponCostLabel);
                Equip();
            } else if (PSPriceType.Money == initScript.Gun.PriceType) {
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
    }

    private void SHMessageBoxCallback(SHButton button) {
        if (button == SHButton.Yes) {
            // Opens the shop on the page for the gun's own currency.
            SHUtility.PopShopDlg(initScript.Gun.PriceType);
        }
    }
}
