/*
 * First upgrade step of the weapon tutorial. While the step is UpgradeCD and the weapon's cool
 * speed is still at level 0, a click pays the next level's cost, upgrades it, marks the weapon
 * guide done and moves on to GoNext.
 */
using System;
using SH;
using UnityEngine;

public class GuideWeaponUpgrade : MonoBehaviour
{
    public WeaponPropertyInit propertyScript;
    public SHAnimationBreath breath;

    void Update()
    {
        breath.enabled = (WeaponeSequences.UpgradeCD == GuideWeaponeSequences.step);
    }

    void Start()
    {
        if (null == propertyScript)
        {
            propertyScript = NGUITools.FindInParents<WeaponPropertyInit>(gameObject);
        }

        if (null == breath)
        {
            breath = GetComponent<SHAnimationBreath>();
        }
    }

    void OnClick()
    {
        // Only the first upgrade, at the UpgradeCD step, is part of the tutorial.
        if (WeaponeSequences.UpgradeCD != GuideWeaponeSequences.step) return;
        if (propertyScript.weaponScript.Gun.coolSpeedLevel > 0) return;

        double cost = propertyScript.NextLevelCost();
        SHUserGame localInfo = SHDataShare.Instance.rcvLogin.game;
        PSPriceType priceType = propertyScript.weaponScript.Gun.PriceType;

        // && binds tighter than ||, so this reads as Money with enough coins, or Gold with enough
        // gems.
        if (PSPriceType.Money == priceType && localInfo.Coins >= cost ||
            PSPriceType.Gold == priceType && localInfo.Gems >= cost)
        {
            propertyScript.UpgradeToNextLevel();
            if (PSPriceType.Money == priceType)
            {
                // The double cost is compared exactly but truncated when paid: a cost of 150.7
                // needs 151 coins and deducts 150.
                SHDataShare.Instance.rcvLogin.game.Coins -= (UInt64)cost;
            }
            else
            {
                SHDataShare.Instance.rcvLogin.game.Gems -= (UInt64)cost;
            }
            SHDataShare.Instance.SaveGame();

            PlayerPrefs.SetInt("kGuideWeapon", 1);
            PlayerPrefs.Save();
            GuideWeaponeSequences.step = WeaponeSequences.GoNext;
            GuideWeaponeSequences.UpdateSteps();
        }
    }
}
