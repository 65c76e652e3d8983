/*
 * Drives one weapon's shop entry: it loads the gun's data on first use, then shows or removes the
 * recommendation markers, the price, the equipped state, the level icon and the localized name. A
 * static event links all entries, so when one gun is equipped every entry of the same gun type
 * redraws its equip button. Awake, which runs before Start, only points the arrow control at the
 * page holding the recommended weapon.
 */
using UnityEngine;
using LitJson;

public class WeaponInit : MonoBehaviour
{
	public const string equipButtonNormal = "button_09";
	public const string equipButtonSelected = "button_09_1";
	public const string goldIcon = "icon_02_3";
	public const string moneyIcon = "icon_02_1";

	/// <summary>
	/// Static event shared by every entry: raised through SendGunChangedNotification, subscribed to
	/// in Start and removed in OnDestroy.
	/// </summary>
	public static event GunEquipmentChanged gunChangedEvent;
	public static RecommendedGun recommended;
	
	public static void SendGunChangedNotification(GunInfo info)
	{
		if (gunChangedEvent != null) {
			gunChangedEvent(info);
		}
	}	

	public int weaponID;
	public int costLabelLength = 4;
	public SHArrowControl arrowController;
	public UISprite spriteAD;
	public UISprite levelIcon;
	public UISprite weaponIcon;
	public UISprite equippedIcon;
	public UISprite currencyIcon;
	public UISprite equipBlinkSprite;
	public UILabel weaponCostLabel;
	public UILabel weaponNameLabel;
	public UIImageButton equipButton;
		
	protected GunInfo gun;
	public GunInfo Gun 
	{ 
		get {
			if (gun == null) {
				// Parsed once on first access and cached, so Awake, Start and other scripts
				// reading Gun all see the same object.
				PSJsonParser.parseGun("gun_" + weaponID, out gun);
			}	
			return gun;
		} 
	}

	void Awake()
	{
		if (recommended != null && recommended.gunID == weaponID && arrowController != null) {
			// Two weapons per page, counted within each gun type. For example, long gun 104 gives
			// page 2 and short gun 3 gives page 1.
			int pageIndex = Gun.gunType == GunType.Long ? (weaponID - PSConstant.longGunStartID) / 2 : weaponID / 2;
			arrowController.gotoPage = pageIndex;
		}
	}

	void Start ()
	{		
		// Entries other than the recommended gun drop the ad and blink sprites.
		if (recommended == null || recommended.gunID != weaponID) {
			Destroy(spriteAD);
			Destroy(equipBlinkSprite);
		}
		if (SHUtility.HasOwnTheGun(Gun.gunID)) {
			Destroy(currencyIcon);
			Destroy(weaponCostLabel);
		}
		else {
			currencyIcon.spriteName = Gun.PriceType == PSPriceType.Money ? moneyIcon : goldIcon;		
			weaponCostLabel.text = SHFormatter.CurrencyFormat((long)Gun.Price, costLabelLength);
		}
		// Long and short guns keep separate equipped IDs, read as -1 when nothing has been stored.
		int equippedGunID = Gun.gunType == GunType.Long ? PlayerPrefs.GetInt ("prefs_longGunID", -1) : PlayerPrefs.GetInt ("prefs_shortGunID", -1);
		bool isEquipped = Gun.gunID == equippedGunID;
		RefreshEquipmentState(isEquipped);
		if (Gun.gunType == GunType.Long) {
			// The name tables are indexed from zero within each gun type, while the icon is
			// numbered from one with two digits: the third long gun (relativeID 2) gets
			// "icon_dj_03".
			int relativeID = weaponID - PSConstant.longGunStartID;
			levelIcon.spriteName = string.Format("icon_dj_{0:D2}", (relativeID + 1));
			weaponNameLabel.text = Localization.instance.Get(PSConstant.longGunName[relativeID]);
		}
		else {
			int relativeID = weaponID;
			levelIcon.spriteName = string.Format("icon_dj_{0:D2}", (relativeID + 1));
			weaponNameLabel.text = Localization.instance.Get(PSConstant.shortGunName[relativeID]);
		}
		gunChangedEvent += GunEquipmentChangedCallback;
	}

	void OnDestroy()
	{
		gunChangedEvent -= GunEquipmentChangedCallback;
	}

	void RefreshEquipmentState(bool isEquipped)
	{
		equipButton.gameObject.SetActive(!isEquipped);
		equippedIcon.gameObject.SetActive(isEquipped);
		// Only an owned gun that isn't equipped gets the equip sprites; an unowned gun's button
		// keeps the sprites it already has.
		if (!isEquipped && SHUtility.HasOwnTheGun(Gun.gunID)) {
			equipButton.normalSprite = equipButtonNormal;
			equipButton.hoverSprite = equipButtonNormal;
			equipButton.disabledSprite = equipButtonNormal;
			equipButton.pressedSprite = equipButtonSelected;
			equipButton.isEnabled = false;
			equipButton.isEnabled = true;
		}
	}

	void GunEquipmentChangedCallback(GunInfo info)
	{
		// A change to the other gun type is ignored, because one long gun and one short gun are
		// equipped separately.
		if (info.gunType != Gun.gunType) return;
		bool isEquipped = info.gunID == Gun.gunID;
		RefreshEquipmentState(isEquipped);
	}
}
