using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class FBMessageButtonSend : MonoBehaviour 
{
	public Transform Items;
	public FBMessage message;
	public UIImageButton buttonSend;
	public FBMessageButtonAll buttonAll;

	void Start()
	{
		// Only cells already under Items at this point are listened to. Later cells would not
		// update the send button.
		buttonAll.stateChanged += new FBCellCheckStateChanged(CellCheckStateChangedCallback);

		//listen for the cells
		for (int index=0; index<Items.childCount; ++index)
		{
			Transform child = Items.GetChild(index);
			FBMessageCell cell = child.GetComponent<FBMessageCell>(); 
			
			if (null != cell)
			{
				cell.stateChanged += new FBCellCheckStateChanged(CellCheckStateChangedCallback);
			}
		}
		//update button to right state
		UpdateButtonState();
		
		//configure the buttons
		if (message.type != FBMessageType.send)
		{
			buttonSend.normalSprite = "button_send1";
			buttonSend.pressedSprite = "button_send2";
			buttonSend.disabledSprite = "button_send3";
		}
		else
		{
			buttonSend.normalSprite = "button_accept_1";
			buttonSend.pressedSprite = "button_accept_2";
			buttonSend.disabledSprite = "button_accept_3";
					}
		// Hover reuses the normal sprite, so hovering shows no change.
		buttonSend.hoverSprite = buttonSend.normalSprite;
		
		//update normal sprite
		buttonSend.enabled = false;
		buttonSend.enabled = true;
	}

	void OnClick()
	{
		//make list of all friends to send to
		List<string> friendsList = new List<string>();
		// Starts from the same first maxCells friends that got cells, then drops unchecked ones. A
		// friend without a cell is never included.
		int lastIndex = message.friends.Length > FBMessage.maxCells ? FBMessage.maxCells : message.friends.Length;
		for (int index = 0; index < lastIndex; ++index)
		{
			// The daily send goes through the Facebook dialog, which takes Facebook ids; the server's gift calls take game UIDs.
			friendsList.Add((FBMessageType.sendFB == message.type ? message.friends[index].FBUID : message.friends[index].UID).ToString());
		}
		
		//loop through all cells, removing an uid if its not selcted
		for (int index=0; index<Items.childCount; ++index)
		{
			Transform child = Items.GetChild(index);
			FBMessageCell cell = child.GetComponent<FBMessageCell>();
			
			if (null != cell && !cell.CheckState)
			{
				//delete this cells id from the list
				friendsList.Remove((FBMessageType.sendFB == message.type ? cell.user.FBUID : cell.user.UID).ToString());
			}
		}
		// statistics information..
		JsonData info = new JsonData ();
		// Counted after unchecked friends are removed, so this is the number actually sent.
		info ["Count"] = friendsList.Count;

		// Type ask calls SendLives and type send calls AcceptLives. The logged type names the call
		// made, not the enum value.
		if (message.type == FBMessageType.ask)
		{
			string friendsJson = JsonMapper.ToJson(friendsList.ToArray());
            SHLifeRequest.Instance.SendLives(friendsJson);	
			info ["type"] = "Ask";
		}
		else if (message.type == FBMessageType.send)
		{
			string friendsJson = JsonMapper.ToJson(friendsList.ToArray());
			SHLifeRequest.Instance.AcceptLives(friendsJson);	
			info ["type"] = "Accept";
		}
		else
		{
			string friendsJson = JsonMapper.ToJson(friendsList.ToArray());
			SHLifeRequest.Instance.SendFBLives(friendsJson);
			info ["type"] = "Send";
		}
		
		DDAnalytics.FlurryLogEvent ("Message", info.ToJson());
	}
	
	void CellCheckStateChangedCallback()
	{
		UpdateButtonState();
	}
	
	/// <summary>
	/// Enabled as soon as one checked cell is found. Disabled when none is, including when Items
	/// has no cells.
	/// </summary>
	void UpdateButtonState()
	{
		for (int index=0; index<Items.childCount; ++index)
		{
			Transform child = Items.GetChild(index);
			FBMessageCell cell = child.GetComponent<FBMessageCell>();
			
			if (null != cell && cell.CheckState)
			{
				buttonSend.isEnabled = true;
				return;
			}
		}
		
		buttonSend.isEnabled = false;
	}
}
