/*
 * Clicking this object sets the game manager's isSkip flag to true.
 */
using UnityEngine;

public class SkipAnimation : MonoBehaviour {

	void OnClick()
	{
		GameManager.Instance.isSkip = true;
	}
}
