/*
 * Stage button. Start removes the lock sprite for an unlocked stage. A click on an unlocked stage
 * stores its index in SHDataShare and opens level selection; a locked stage shows a tip box
 * instead.
 */
using UnityEngine;

public class ButtonStage : MonoBehaviour
{
	public int stageIndex;
	public UISprite lockSprite;
	
	void Start()
	{
		if (SHUtility.isSceneUnlocked(stageIndex) && null != lockSprite)
		{
			Destroy(lockSprite);
		}
	}
	void OnClick()
    {
		if (SHUtility.isSceneUnlocked(stageIndex))
		{
			SHDataShare.Instance.stageIndex = stageIndex;
			SHUtility.PopSelectLevelDlg();
		}
		else
		{
			SHMessageBox.ShowMessageBox(Localization.instance.Get("Tips"), Localization.instance.Get("Please complete the former task first."), Localization.instance.Get("OK"), null, null, (uint)(SHButton.Yes | SHButton.Close));
		}
    }
}
