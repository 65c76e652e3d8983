/*
 * Sets the NGUI root's manual height so that a 960 by 640 layout fits the screen.
 */
using UnityEngine;

public class RootAdjustment : MonoBehaviour {

	private UIRoot mRoot;

	private int targetHeight = 640;
	private int targetWidth = 960;
	
	void Awake()
	{
		mRoot = GetComponent<UIRoot>();
	}

	// Use this for initialization
	void Start () {
		// Screens taller than 2:3 keep the full width, for example 1024x768 gives 960*0.75 = 720;
		// other screens use 640.
		if(((float)Screen.height/(float)Screen.width) > ((float)targetHeight/(float)targetWidth))
		{
			mRoot.manualHeight = Mathf.RoundToInt(targetWidth*((float)Screen.height/(float)Screen.width));
		}
		else
		{
			mRoot.manualHeight = targetHeight;
		}
		
		//chartboost일때 광고 클릭이 happen
		if(SHDataShare.Instance.chartboostShown)
		{
			SHUtility.SetNGUIEventEnable(false, "NGUI");
		}
	}
}
