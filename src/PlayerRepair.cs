/*
 * Shows the repair charges available this level and spends one per button click, each restoring a
 * share of the player's max health.
 */
using UnityEngine;

public class PlayerRepair : MonoBehaviour {

	int takenRepairs;
	UILabel repairNumber;

	// Use this for initialization
	void Start () {
		int realRepairs = (int)SHDataShare.Instance.rcvLogin.game.Repairs;
		int repairLevel = (int)SHDataShare.Instance.rcvLogin.game.LevelRepairSlots;
		int repairSlot = (int)SHDataShare.Instance.repair.slots[repairLevel].value;
		// Charges are the lesser of the slot capacity at the saved slot level and the repairs
		// owned; for example, 3 slots and 5 owned gives 3.
		takenRepairs = repairSlot < realRepairs ? repairSlot : realRepairs;
		repairNumber = GameObject.Find("RepairNumber").GetComponent<UILabel>();
		repairNumber.text = takenRepairs.ToString();
		
		//튜토리얼에서는 무조건 수리 횟수가 1이다
		if(GameManager.Instance.isGuide)
		{
			repairNumber.text = "1";
		}
	}
	
	void OnClick () {
		// A repair spends one charge both locally and in the saved game, which is saved at once.
		// Life then rises by maxLife times repairAddRatio, capped at maxLife.
		if(GameManager.Instance.gameStatus == GameStatus.running &&
			takenRepairs >= 1 && !GameManager.Instance.isGuide)
		{
			takenRepairs--;
			SHDataShare.Instance.rcvLogin.game.Repairs--;
			SHDataShare.Instance.SaveGame();
			
			repairNumber.text = takenRepairs.ToString();
			
			//라이프 값을 수리 비율 만큼 올려준다
			GameManager.Instance.playerCS.life += 
					GameManager.Instance.playerCS.maxLife*PSConstant.repairAddRatio;
			if(GameManager.Instance.playerCS.life > GameManager.Instance.playerCS.maxLife)
			{
				GameManager.Instance.playerCS.life = GameManager.Instance.playerCS.maxLife;
			}

			NGUITools.PlaySound(GameManager.Instance.repairSound);
		}
		else if(GameManager.Instance.guideStep == 400)
		{
			// At tutorial step 400 the click only marks the repair as done and shows 0, without
			// spending a charge or healing.
			if(GameManager.Instance.gameStatus != GameStatus.paused)
			{
				GameManager.Instance.guideRepaired = true;
				repairNumber.text = "0";
				
				NGUITools.PlaySound(GameManager.Instance.repairSound);
			}
		}
		
	}
}
