/*
 * Two event-argument classes that each hold their own copy of the given bytes (one also carries a
 * fingerprint string), plus a behaviour that shows the exit confirmation dialog when Escape is
 * released.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

#region

public class MD5ChangingEventArgs : EventArgs
{
	public readonly byte[] NewData;
    
	public MD5ChangingEventArgs(byte[] data)
	{
		// Copying keeps later changes to the caller's array out of NewData.
		byte[] buffer = new byte[data.Length];
        
		for (int i = 0; i < data.Length; ++i)
			buffer[i] = data[i];

		NewData = buffer;
	}
    
	public MD5ChangingEventArgs(string data)
	{
		byte[] buffer = new byte[data.Length];
        
		for (int i = 0; i < data.Length; ++i)
			buffer[i] = (byte)data[i];

		NewData = buffer;
	}
}

public class MD5ChangedEventArgs : EventArgs
{
	public readonly byte[] NewData;
	public readonly string FingerPrint;
    
	public MD5ChangedEventArgs(byte[] data, string HashedValue)
	{
		byte[] buffer = new byte[data.Length];
        
		for (int i = 0; i < data.Length; ++i)
			buffer[i] = data[i];

		NewData = buffer;
        
		FingerPrint = HashedValue;
	}
    
	public MD5ChangedEventArgs(string data, string HashedValue)
	{
		byte[] buffer = new byte[data.Length];
        
		for (int i = 0; i < data.Length; ++i)
			buffer[i] = (byte)data[i];

		NewData = buffer;
        
		FingerPrint = HashedValue;
	}
}
#endregion

public class AndroidBackQuit : MonoBehaviour{
    void Update ()
    {
		// Unity reports the Android back button as KeyCode.Escape.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			DDAplication.showExitConfirmDlg();
        }
    }
}
