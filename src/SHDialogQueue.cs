using UnityEngine;
using System.Collections;


/// <summary>
/// dialog queue pool only pop the furthest head enabling dialog
/// </summary>
public class SHDialogQueue
{
	/// <summary>
	/// Created lazily; its constructor hooks the static close and clear events.
	/// </summary>
	private static SHDialogQueue m_shareQueue = null;
	private System.Collections.ArrayList m_queue = new System.Collections.ArrayList();
	private delegate void CloseDialogRequest(GameObject dialog);
	private static event CloseDialogRequest closeEvent;	
	
	private delegate void ClearupQueueRequest();
	private static event ClearupQueueRequest clearEvent;
	
	public static SHDialogQueue ShareQueue
	{
		get{
			if(m_shareQueue == null){
				m_shareQueue = new SHDialogQueue();	
			}
			return m_shareQueue;
		}
	}
	
	public static void SendClearUpDialogNotification()
	{
		if(null != clearEvent)
		{
			clearEvent.Invoke();
		}
	}	
		
	public static void SendDialogCloseNotification(GameObject dialog)
	{
		if(null != closeEvent)
		{
			closeEvent.Invoke(dialog);	
		}
	}

	/// <summary>
	/// The static events hold this instance, so the finalizer does not run while it is still
	/// subscribed.
	/// </summary>
	~SHDialogQueue()
	{
		clearEvent -= ClearUp;
		closeEvent -= RemoveDialog;
	}
	
	public SHDialogQueue()
	{
		clearEvent += ClearUp;
		closeEvent += RemoveDialog;
	}
	
	/// <summary>
	/// Adds the dialog.
	/// </summary>
	/// <param name='dialog'>
	/// UIComponent
	/// </param>
	/// <param name='depth'>
	/// 1 more than the dialog it covers.
	/// </param>
	public void AddDialog(GameObject dialog, int depth)
	{
		// Only the queue head is active and parented; every other dialog waits inactive.
		UIPanel panel = dialog.GetComponent<UIPanel>();
		if( null != panel)
		{
			panel.depth = depth;
		}
		dialog.SetActive(false);
		m_queue.Add(dialog);
		// Shows the new dialog straight away only when the queue was empty.
		if(m_queue.Count == 1)
		{
			PopNextDialog(0);
		}
	}
	
	/// <summary>
	/// Insert the dialog to front.
	/// </summary>
	/// <param name='dialog'>
	/// UIComponent
	/// </param>
	/// <param name='depth'>
	/// 1 more than the dialog it covers.
	/// </param>
	public void InsertDialogToFront(GameObject dialog, int depth)
	{
		UIPanel panel = dialog.GetComponent<UIPanel>();
		if( null != panel)
		{
			panel.depth = depth;
		}
		dialog.SetActive(false);	
		// The current head is hidden and detached so that the inserted dialog replaces it on
		// screen.
		if(m_queue.Count > 0)
		{
			GameObject preDialog = (GameObject)m_queue[0];
			preDialog.SetActive(false);
			preDialog.transform.parent = null;		
		}
		m_queue.Insert(0, dialog);
		PopNextDialog(0);
	}
	
	/// <summary>
	/// Brings the dialog to front.
	/// </summary>
	/// <param name='dialog'>
	/// there has to be a dialog.
	/// </param>
	public void BringDialogToFront(GameObject dialog)
	{
		int index = m_queue.IndexOf(dialog);
		// Index 0 is already showing and -1 is not queued; neither case changes anything.
		if(index > 0)
		{
			GameObject preDialog = (GameObject)m_queue[0];
			preDialog.SetActive(false);
			preDialog.transform.parent = null;
			m_queue.RemoveAt(index);
			m_queue.Insert(0, dialog);
			PopNextDialog(0);
		}
	}
	
	
	/// <summary>
	/// Removes the dialog.
	/// </summary>
	public void RemoveDialog(GameObject dialog)
	{
		int index = m_queue.IndexOf(dialog);
		if(index != -1)
		{
			dialog.SetActive(false);
			m_queue.RemoveAt(index);
			// The next dialog is shown only when the removed one was the visible head.
			if(index == 0 && m_queue.Count > 0)
			{	
				PopNextDialog(0);
			}		
			// The dialog is always destroyed, even when it was not the head.
			Object.Destroy(dialog);
		}
	}
	
	public void ClearUp()
	{
		
		foreach(GameObject dialog in m_queue)
		{
			if(null != dialog)
			{
				Object.Destroy(dialog);
			}
		}
		m_queue.Clear();
	}
	
	private void PopNextDialog(int index)
	{
		GameObject nextDialog = (GameObject)m_queue[index];
		// Dialogs are placed under this fixed NGUI anchor path.
		GameObject anchorObject = GameObject.Find("/UI Root (2D)/Camera/Anchor");
		Transform anchor = null != anchorObject ? anchorObject.transform : null;
		
		if(null != anchor)
		{
			nextDialog.SetActive(true);
			Transform tran = nextDialog.transform;
			if(anchor.gameObject.layer != nextDialog.layer)
			{
				// Matching the anchor's layer keeps the dialog visible to the UI camera.
				NGUITools.SetLayer(nextDialog, anchor.gameObject.layer);
			}
			tran.parent = anchor;
			tran.localScale = Vector3.one;
			tran.localPosition = Vector3.zero; 
		}
		else
		{
			Debug.LogError("NGUI Anchor root not found!");	
			// Without an anchor no dialog can be shown, so the whole queue is destroyed.
			ClearUp();
		}
	}
}
