/*
 * Shows the end-of-round result panel. Start fills the four counters and hides them, adds the
 * shared callback to both buttons, and picks the win or lose title. It then reveals the counters
 * one at a time. Each counter's finish event triggers the next one, chained through
 * AnimationDidFinishedCallback and a queue of the counters still waiting.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BalanceInit : MonoBehaviour
{
	public UISprite titleSprite;
	public SHAnimationDigital killLabel;
	public SHAnimationDigital timeLabel;
	public SHAnimationDigital scoreLabel;
	public SHAnimationDigital moneyLabel;
	public SHButtonClose quitButton;
	public SHButtonClose retryButton;
	
	/// <summary>
	/// These values are set by whoever creates the panel before Start runs, and Start copies them
	/// into the labels.
	/// </summary>
	[HideInInspector]
	public int kills;
	[HideInInspector]
	public int scores;
	[HideInInspector]
	public int money;
	[HideInInspector]
	public int seconds;
	
	public SHMessageBoxDelegate callback;
	
	public bool IsWin { get; set;}
	
	public string winTitle = "icon_a";
	public string loseTitle = "icon_a_1";
	
	private List<SHAnimationDigital> sequences;
	
	void Start()
	{
		killLabel.value = kills;
		timeLabel.value = seconds;
		scoreLabel.value = scores;
		moneyLabel.value = money;
		
		killLabel.gameObject.SetActive(false);
		timeLabel.gameObject.SetActive(false);
		scoreLabel.gameObject.SetActive(false);
		moneyLabel.gameObject.SetActive(false);
		
		quitButton.callback += callback;
		retryButton.callback += callback;
		
		titleSprite.spriteName = IsWin ? winTitle : loseTitle;
		sequences = new List<SHAnimationDigital>{
			killLabel,
			timeLabel,
			scoreLabel,
			moneyLabel
		};
		
		// A null argument starts the chain: there is nothing to detach, so the call just reveals
		// the kill counter first.
		AnimationDidFinishedCallback(null);
		
	}
	
	void AnimationDidFinishedCallback(SHAnimationDigital ani)
	{
		if (null != ani)
		{
			// Detaches from the counter that just finished before the next one is activated.
			ani.animationEvent -= new AnimaionDidFinished(AnimationDidFinishedCallback);
		}
		
		if (0 < sequences.Count)
		{
			SHAnimationDigital newAni = sequences[0];
			newAni.animationEvent += new AnimaionDidFinished(AnimationDidFinishedCallback);
			newAni.gameObject.SetActive(true);
			
			// Dropping the head of the queue means an empty list ends the chain after the money
			// counter.
			sequences.RemoveAt(0);
		}
	}
}
