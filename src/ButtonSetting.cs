/*
 * Opens the settings dialog through SHUtility.PopSettingDlg when clicked.
 */
using UnityEngine;

public class ButtonSetting : MonoBehaviour 
{
	void OnClick()
	{
		SHUtility.PopSettingDlg();
	}
}
