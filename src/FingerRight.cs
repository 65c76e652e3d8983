/*
 * Pulses the sprite's alpha between opaque and transparent, half a second each way, and freezes
 * while the game is paused.
 */
using UnityEngine;

public class FingerRight : MonoBehaviour {

	private const float kTime = 0.5f;
	private UISprite sprite;
	/// <summary>
	/// Starts opaque and fading out.
	/// </summary>
	private float	timer = kTime;
	private bool	fadingOut  = true;
	private void Start () 
	{
		sprite = gameObject.GetComponent<UISprite>();
	}
	
	private void Update () 
	{
		if(GameManager.Instance.gameStatus == GameStatus.paused)
		{return;}
		if(fadingOut)
		{
			timer -=Time.deltaTime;
		}
		else
		{
			timer +=Time.deltaTime;
		}
		if(timer>kTime)
		{
			fadingOut = true;
		}
		if(timer<0.0f)
		{
			fadingOut = false;
		}
		sprite.color = new Color(1.0f, 1.0f, 1.0f, timer/kTime);
	}
}
