/*
 * Base for the network facades. Creates, on first use, one GameObject that survives scene loads
 * and to which every facade attaches its transport component.
 */
using UnityEngine;

public class SHInterface {
	public int RequestID { get; set; }
	private static GameObject networkObject;
	public static GameObject NetworkGameObject
	{ 
		get
		{ 
			if (null == networkObject) {
				networkObject = new GameObject("NetworkGameObject"); 
				GameObject.DontDestroyOnLoad (networkObject); 
			}
			return networkObject; 
		} 
	}
}
