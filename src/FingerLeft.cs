/*
 * Moves the object back and forth between leftPos and rightPos, two seconds per pass, freezing
 * while the game is paused; reset returns it to leftPos heading right.
 */
using UnityEngine;

public class FingerLeft : MonoBehaviour {

	private const float kTime = 2.0f;

	public Vector3	leftPos;
	public Vector3	rightPos;
	private Transform m_transform;
	private float	timer;
	private bool	LtoR;
	private void Start () 
	{
		m_transform = transform;
		reset();
	}
	
	public void reset()
	{
		m_transform.localPosition = leftPos;
		timer = 0.0f;
		LtoR = true;
	}
	
	private void Update () 
	{
		if(GameManager.Instance.gameStatus == GameStatus.paused)
		{return;}
		if(LtoR)
		{
			timer +=Time.deltaTime;
		}
		else
		{
			timer -=Time.deltaTime;
		}
		if(timer>kTime)
		{
			LtoR = false;
		}
		if(timer<0.0f)
		{
			LtoR = true;
		}
		// timer can overshoot 0 or kTime for one frame, and Lerp's clamping keeps the position
		// between the ends.
		m_transform.localPosition = Vector3.Lerp(leftPos, rightPos, timer/kTime);
	}
}
