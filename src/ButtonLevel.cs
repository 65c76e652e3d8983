/*
 * Level button for the current stage. Start removes the lock sprite if the level is unlocked and
 * labels the button. A click on an unlocked level stores its index and opens the weapon dialog,
 * using the guide version while kGuideWeapon is 0.
 */
using UnityEngine;

public class ButtonLevel : MonoBehaviour 
{
	public int index;
	public UISprite lockSprite;
	public UILabel levelLabel;
	
	void Start()
	{
		int stageIndex = SHDataShare.Instance.stageIndex;
		if (SHUtility.isLevelUnlocked(stageIndex, index) && null != lockSprite)
		{
			Destroy(lockSprite);
		}
		
		// Both indexes are zero-based, so stage 0, level 2 shows "1-3".
		levelLabel.text = string.Format("{0}-{1}",(stageIndex + 1), (index + 1));
	}
		
	void OnClick()
	{
		int stageIndex = SHDataShare.Instance.stageIndex;
		if (SHUtility.isLevelUnlocked(stageIndex, index))
		{
			SHDataShare.Instance.levelIndex = index;
			// Flattens stage and level into one index into allRecommendedGuns.
			int recommendedIndex = stageIndex * PSConstant.levelsPerStage + index;
			if (PlayerPrefs.GetInt("kGuideWeapon") == 0)
			{
				SHUtility.PopWeaponDlgGuide(PSConstant.allRecommendedGuns[recommendedIndex]);
			}
			else
			{
				SHUtility.PopWeaponDlg(PSConstant.allRecommendedGuns[recommendedIndex]);
			}
		}
		else
		{
			SHMessageBox.ShowMessageBox(Localization.instance.Get("Tips"),Localization.instance.Get("Please complete the former level first."), Localization.instance.Get("OK"), null, null, (uint)(SHButton.Yes | SHButton.Close));
		}
	}
}
