/*
 * Buy-or-equip button for one gun in the weapon tutorial; it breathes while the shared step equals
 * this button's own step. A click on an owned gun equips it. On an unowned gun it pays the price
 * in coins or gems, adds the gun, saves and then equips it. Equipping stores the gun's id under
 * the long or short gun key and moves the tutorial on.
 */
using System;
using SH;
using UnityEngine;

public class GuideWeaponBuy : MonoBehaviour
{
    public WeaponInit initScript;
    public SHAnimationBreath breath;
    public WeaponeSequences step;

    void Update()
    {
        breath.enabled = step == GuideWeaponeSequences.step;
    }

    void Start()
    {
        if (null == initScript)
        {
            // Falls back to the nearest WeaponInit up the hierarchy, which supplies the gun this
            // button acts on.
            initScript = NGUITools.FindInParents<WeaponInit>(gameObject);
        }
        
        if (null == breath)
        {
            breath = GetComponent<SHAnimationBreath>();
        }
    }

    void Equip()
    {
        if (SHUtility.HasOwnTheGun(initScript.Gun.gunID))
        {
            if (GunType.Long == initScript.Gun.gunType)
            {
                int gunID = PlayerPrefs.GetInt("prefs_longGunID", -1);
                // The change notification is sent only when the stored id differs, so re-equipping
                // the same gun sends nothing but still advances the step.
                if (gunID != initScript.Gun.gunID)
                {
                    PlayerPrefs.SetInt("prefs_longGunID", initScript.Gun.gunID);
                    PlayerPrefs.Save();
                    WeaponInit.SendGunChangedNotification(initScript.Gun);
                }

                GuideWeaponeSequences.step = WeaponeSequences.UpgradeCD;
            }
            else
            {
                int gunID = PlayerPrefs.GetInt("prefs_shortGunID", -1);
                if (gunID != initScript.Gun.gunID)
                {
                    PlayerPrefs.SetInt("prefs_shortGunID", initScript.Gun.gunID);
                    PlayerPrefs.Save();
                    WeaponInit.SendGunChangedNotification(initScript.Gun);
                }

                GuideWeaponeSequences.step = WeaponeSequences.BuyLongGun;
            }
            
            GuideWeaponeSequences.UpdateSteps();
        }
    }

    void OnClick()
    {
        // Clicks are not gated by the tutorial step; the only block is this one, for weaponID 100
        // while no short gun id is stored.
        if (100 == initScript.weaponID && -1 == PlayerPrefs.GetInt("prefs_shortGunID", -1)) return;
        if (SHUtility.HasOwnTheGun(initScript.Gun.gunID))
        {
            Equip();
        }
        else
        {
            SHUserGame localInfo = SHDataShare.Instance.rcvLogin.game;
            // Each price type is checked against its own currency; a price type that is neither
            // Money nor Gold never matches, so nothing is bought.
            if ((PSPriceType.Money == initScript.Gun.PriceType && localInfo.Coins >= initScript.Gun.moneyPrice) ||
                (PSPriceType.Gold == initScript.Gun.PriceType && localInfo.Gems >= initScript.Gun.goldPrice))
            {
                SHUtility.AddTheGun(initScript.Gun);
                if (PSPriceType.Money == initScript.Gun.PriceType)
                {
                    SHDataShare.Instance.rcvLogin.game.Coins -= (UInt64)initScript.Gun.moneyPrice;
                }
                else
                {
                    SHDataShare.Instance.rcvLogin.game.Gems -= (UInt64)initScript.Gun.goldPrice;
                }
                SHDataShare.Instance.SaveGame();
                Destroy(initScript.currencyIcon);
                Destroy(initScript.weaponCostLabel);
                Equip();
            }
        }
    }
}
