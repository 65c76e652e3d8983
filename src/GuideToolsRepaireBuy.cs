/*
 * Drives the buy-repair step of the tools tutorial. The button breathes while that step is
 * current, and a click with enough coins buys one repair, marks the tools guide done in
 * PlayerPrefs and advances the shared step to StartGame.
 */
using System;
using UnityEngine;
using SH;

public class GuideToolsRepaireBuy : MonoBehaviour 
{
    public SHAnimationBreath breath;
	// Use this for initialization
	void Start () 
    {
        if (null == breath)
        {
            breath = GetComponent<SHAnimationBreath>();
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        breath.enabled = (ToolsSequences.BuyReapire == GuideToolsSequences.step);
	}

    void OnClick()
    {
        if ( GuideToolsSequences.step != ToolsSequences.BuyReapire )
        {
            return;
        }


        // With too few coins the click does nothing and the step stays put.
        if (SHDataShare.Instance.rcvLogin.game.Coins >= (UInt64)SHDataShare.Instance.repair.price)
        {
            SHDataShare.Instance.rcvLogin.game.Repairs++;
            SHDataShare.Instance.rcvLogin.game.Coins -= (UInt64)SHDataShare.Instance.repair.price;
            SHDataShare.Instance.SaveGame();

            PlayerPrefs.SetInt("kGuideTools",1);
            PlayerPrefs.Save();
            GuideToolsSequences.step = ToolsSequences.StartGame;
            GuideToolsSequences.UpdateSteps();
        }
    }
}
