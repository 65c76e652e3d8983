/*
 * Builds the friend message list. Start sets the title by type, adds the callback to both buttons,
 * and shuffles friends so the first maxCells are a random pick. It then creates one MissileCell
 * prefab per shown friend under items and repositions the grid. The ad is hidden while the panel
 * is enabled, when kNoAD is 0.
 */
using System;
using UnityEngine;
using LitJson;

public class FBMessage : MonoBehaviour
{
	/// <summary>
	/// Caps how many friends get a cell; FBMessageButtonSend uses the same cap so its list matches
	/// the cells.
	/// </summary>
	public static int maxCells = 50; 

	public UISprite titileSprite;
	
	public Transform items;

	public SHButtonClose closeButton;
	public SHButtonClose sendButton;

	[HideInInspector]
	public SHUserGame[] friends;
	
	[HideInInspector]
	public FBMessageType type;
	
	public SHMessageBoxDelegate callback;

	void Start () 
	{
		if (type != FBMessageType.send)
		{
			titileSprite.spriteName = "icon_send";
		}
		else
		{
			titileSprite.spriteName = "icon_accept";
		}
			
		
		if (null != callback)
		{
			closeButton.callback += callback;
			sendButton.callback += callback;
		}
		
		UIGrid grid = items.GetComponent<UIGrid>();
		
		MaxRandom();
		
		// The shown count is the smaller of the two, so 80 friends give 50 cells.
		int number = friends.Length > maxCells ? maxCells : friends.Length;
		
		for (int index = 0; index < number; ++index)
		{
			GameObject cellGameObject = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/UI/MissileCell")) as GameObject;
			
			FBMessageCell cellScript = cellGameObject.GetComponent<FBMessageCell>();

			SHUserGame user = friends[index];
			cellScript.user = user;
			
			if (type != FBMessageType.send)
			{
				cellScript.label.text = string.Format(Localization.instance.Get("Send an extra missile to {0:s}"), user.Nick);
			}
			else
			{
				cellScript.label.text = string.Format(Localization.instance.Get("{0:s} give you an extra missile"), user.Nick);
			}
			
			Transform cellTransform = cellGameObject.transform;
			cellTransform.parent = items;
			cellTransform.localScale = Vector3.one;
			cellTransform.localPosition = Vector3.zero;
		}
		
		grid.Reposition();
	}
	
	void MaxRandom ()
	{
		// This is a partial Fisher–Yates shuffle: each of the first maxCells slots is swapped with
		// a random pick from itself onward. A list of maxCells friends or fewer keeps its order.
		if (null != friends && friends.Length > maxCells)
		{
			for (int index = 0; index < maxCells; ++index) {
				int swapIndex = UnityEngine.Random.Range (index, friends.Length);
				if (swapIndex != index) {
					SHUserGame user = friends [index];
					friends [index] = friends [swapIndex];
					friends [swapIndex] = user;
				}
			}
		}
	}
	void OnEnable()
	{
		if (PlayerPrefs.GetInt ("kNoAD") == 0) {
			DDAD.showAD (false);
		}
	}

	void OnDisable()
	{
		if (PlayerPrefs.GetInt ("kNoAD") == 0) {
			DDAD.showAD (true);
		}
	}

	void OnDestroy()
	{
		DownloadManager.instance.Dispose();
	}
}
