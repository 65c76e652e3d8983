/*
 * Shows and upgrades one property (force, speed or coolling) of the gun held by the linked
 * WeaponInit. It draws the level bar, the cost of the next level and the currency icon, and it
 * enables the upgrade button only when the gun is owned, a higher level exists and the player's
 * balance covers the cost. When the gun is the recommended one, a second bar marks the recommended
 * level. While the component is enabled it listens to data-source changes, so the button state
 * follows the player's balance.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class WeaponPropertyInit : MonoBehaviour
{
	public const string goldIcon = "icon_02_4";
	public const string moneyIcon = "icon_02_2";

	public PropertyType type;
	public int costLabelLength = 5;
	public WeaponInit weaponScript;
	public UILabel propertyCostLabel;
	public UILabel propertyNameLabel;
	public UISlider levelProgressbar;
	public UISlider highlightProgress;
	public UIImageButton upgradeButton;
	public UISprite currencyIcon;

	public double NextLevelCost()
	{		
		GunInfo info = weaponScript.Gun;
		int level = type == PropertyType.force ? info.attackLevel : ( type == PropertyType.speed ? info.shootCDLevel : info.coolSpeedLevel );
		List<ValuePrice> levelList = type == PropertyType.force ? info.attack : ( type == PropertyType.speed ? info.shootCD : info.coolSpeed );
		// Price of the next level; at the last level the final entry's price is repeated. With
		// three entries, level 1 reads index 2, and level 2 also reads index 2.
		return level + 1 < levelList.Count ? levelList[level + 1].price : levelList[levelList.Count - 1].price;
	}

	/// <summary>
	/// Raises the chosen level by one, saves the gun through PSJsonWriter, then redraws the bar and
	/// the cost label.
	/// </summary>
	public void UpgradeToNextLevel()
	{
		GunInfo info = weaponScript.Gun;
		switch (type) {
			case PropertyType.force:
				info.attackLevel ++;
				break;
			case PropertyType.speed:
				info.shootCDLevel ++;
				break;
			case PropertyType.coolling:
				info.coolSpeedLevel ++;
				break;
		}
		PSJsonWriter.writeGun(info);
		UpdateLevelUI();
	}

	void Start()
	{
		GunInfo info = weaponScript.Gun;
		currencyIcon.spriteName = info.PriceType == PSPriceType.Money ? moneyIcon : goldIcon;
		UpdateLevelUI();					
		int equippedLevel = 0;
		int recommendLevel = 0;
		if (WeaponInit.recommended != null && info.gunID == WeaponInit.recommended.gunID) {					
			switch (type) {
				case PropertyType.force:
					equippedLevel = info.attackLevel;
					recommendLevel = WeaponInit.recommended.attackLevel;				
					break;
				case PropertyType.speed:
					equippedLevel = info.shootCDLevel;		
					recommendLevel = WeaponInit.recommended.shootCDLevel;				
					break;
				case PropertyType.coolling:
					equippedLevel = info.coolSpeedLevel;	
					recommendLevel = WeaponInit.recommended.coolSpeedLevel;				
					break;
			}
		}			
		// Both levels stay 0 unless this is the recommended gun, so the highlight is removed
		// unless the recommendation is above the current level.
		if (recommendLevel > equippedLevel) {
			// Same mapping as the level bar: level 1 gives 0.34, level 2 gives 0.66 and level 3
			// gives 0.99.
			highlightProgress.value = recommendLevel == 1 ? 0.34f : recommendLevel * 0.33f;
		} else {
			Destroy(highlightProgress.gameObject);
		}
	}	

	/// <summary>
	/// This can run before Start; Gun is parsed on demand, so the data is ready even if WeaponInit
	/// has not started.
	/// </summary>
	void OnEnable()
	{
		UpdateButtonState();
		SHLabelDataSource.dataChangedEvent += DataChangedCallback;
	}
	 
	void OnDisable()
	{
		SHLabelDataSource.dataChangedEvent -= DataChangedCallback;
	}

	/// <summary>
	/// Any data-source change triggers a recheck, and the ID itself is not used.
	/// </summary>
	void DataChangedCallback(string datasourceID)
	{
		UpdateButtonState();
	}

	void UpdateLevelUI()
	{
		double cost = NextLevelCost();
		GunInfo info = weaponScript.Gun;
		int level = type == PropertyType.force ? info.attackLevel : ( type == PropertyType.speed ? info.shootCDLevel : info.coolSpeedLevel );	
		levelProgressbar.value = level == 1 ? 0.34f : level * 0.33f;
		propertyCostLabel.text = SHFormatter.CurrencyFormat((long)cost, costLabelLength);
	}

	void UpdateButtonState()
	{
		GunInfo info = weaponScript.Gun;
		if (!SHUtility.HasOwnTheGun(info.gunID)) {
			upgradeButton.isEnabled = false;
			return;
		}
		double cost = NextLevelCost();
		int level = type == PropertyType.force ? info.attackLevel : ( type == PropertyType.speed ? info.shootCDLevel : info.coolSpeedLevel );
		List<ValuePrice> levelList = type == PropertyType.force ? info.attack : ( type == PropertyType.speed ? info.shootCD : info.coolSpeed );
		// Money prices are checked against Coins and Gold prices against Gems; any other price
		// type leaves the button disabled.
		if ((level + 1) < levelList.Count && 
			((info.PriceType == PSPriceType.Money && SHDataShare.Instance.rcvLogin.game.Coins >= cost) ||
			 (info.PriceType == PSPriceType.Gold && SHDataShare.Instance.rcvLogin.game.Gems >= cost))) {
			upgradeButton.isEnabled = true;
		}
		else {
			upgradeButton.isEnabled = false;
		}
	}
}
