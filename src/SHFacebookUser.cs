/*
 * Plain holder for a Facebook user's numeric id and name.
 */
using UnityEngine;

public class SHFacebookUser {
	
	public SHFacebookUser(){}
	
	public ulong Id{
		get; set;	
	}
	
	public string Name{
		get; set;
	}
}
