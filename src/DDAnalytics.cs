/*
 * Hands an analytics event name and a JSON parameter string to the Android bridge.
 */
using UnityEngine;

public class DDAnalytics : MonoBehaviour {
		
	//	Log an event
    public static void FlurryLogEvent (string eventName, string jsonParam = "")
	{
        DDAnalyticsAndroid.FlurryLogEvent (eventName, jsonParam);
	}
}
