/*
 * On click, checks every FBMessageCell under Items, then raises stateChanged once so listeners
 * update after all the cells are set.
 */
using UnityEngine;

public class FBMessageButtonAll : MonoBehaviour 
{
	public Transform Items;
	
	public event FBCellCheckStateChanged stateChanged;
	
	void OnClick()
	{
		for (int index=0; index<Items.childCount; ++index)
		{
			Transform child = Items.GetChild(index);
			FBMessageCell cell = child.GetComponent<FBMessageCell>();
			
			if (null != cell)
			{
				cell.CheckState = true;
			}
		}
		
		if (null != stateChanged)
		{
			stateChanged();
		}
	}
}
