/*
 * Passes an event name and a JSON parameter string to one static Java method through a short-lived
 * AndroidJavaClass; DDAnalytics sends an empty string when no parameters are given.
 */
using UnityEngine;

public class DDAnalyticsAndroid  {
	private const string JniCL = "com.cocos2d.fendetec.template.DDJni"; //类绝对路径
	
	#region jni区
    private static void _flurryLogEvent(string eventName, string jsonParam) {
		using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
			jc.CallStatic("flurryLogEvent", eventName, jsonParam);
		}
    }
	
	#endregion

	#region 对外区
	public static void FlurryLogEvent(string eventName, string jsonParam) {
		_flurryLogEvent(eventName, jsonParam);
	}
	#endregion

	
}
