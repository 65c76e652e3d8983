using UnityEngine;

/// <summary>
/// Opens a fresh handle on the Java class for each call. The purchase answer comes back later by
/// message to DDIAP.
/// </summary>
public class DDIAPAndroid {
	private const string JniCL = "com.cocos2d.fendetec.template.DDJni"; //类绝对路径

	#region jni区
	private static void _startConsumptionPurchase(string key)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
			jc.CallStatic("startConsumptionPurchase", key);
		}
	}
	#endregion

	#region 对外区
	public static void startConsumptionPurchase(string key)
	{
		_startConsumptionPurchase(key);
	}
	#endregion
}
