/*
 * Opens the shop dialog with PSPriceType.Gold when the button is clicked.
 */
using UnityEngine;

public class ButtonGoldsPlus : MonoBehaviour
{
    void OnClick()
    {
		SHUtility.PopShopDlg(PSPriceType.Gold);
    }
}
