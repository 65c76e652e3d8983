/*
 * Pauses on a click or the Escape key, but only while the game is running or guiding. It saves the
 * prior status so Continue can restore it. Restart loads the "LoadGame" scene and Quit loads
 * "LoadLobby", unless a scene load is already under way.
 */
using UnityEngine;

public class PauseGame : MonoBehaviour {
	
	GameStatus preStatus;
	
	void pause()
	{
		if (GameManager.Instance.gameStatus == GameStatus.running
			|| GameManager.Instance.gameStatus == GameStatus.guiding
		  )
		{
			preStatus = GameManager.Instance.gameStatus;
			GameManager.Instance.gameStatus = GameStatus.paused;
				 
			SHUtility.PopPauseDlg(new PauseDidCloseWithButton(this.pauseClosed), null);
		}
	}
	
	void OnClick()
	{
		this.pause();
	}
		
	void pauseClosed(PauseButton button)
	{
		if (button == PauseButton.Continue)
		{
			GameManager.Instance.gameStatus = preStatus;
		}
		else if (button == PauseButton.Restart)
		{			
			if (!Application.isLoadingLevel)
			{
				Application.LoadLevelAsync("LoadGame");
			}
		}
		else if (button == PauseButton.Quit)
		{
			if (!Application.isLoadingLevel)
			{
				Application.LoadLevelAsync("LoadLobby");
			}			
		}
	}
	
	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			this.pause();
		}
	}
}
