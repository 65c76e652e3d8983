/*
 * Opens the shop dialog with PSPriceType.Money when the button is clicked.
 */
using UnityEngine;

public class ButtonCoinsPlus : MonoBehaviour 
{
	void OnClick()
	{
		SHUtility.PopShopDlg(PSPriceType.Money);
	}
}
