/*
 * Gives game code static advertising calls, each of which runs a same-named static method on one
 * Java class. Every public method in the lower region calls its private counterpart. That
 * counterpart opens an AndroidJavaClass for JniCL, makes the call and disposes the handle before
 * returning, so nothing is kept between calls. Only hasCachedInterstitialAD brings a result back,
 * a bool read from Java.
 */
using UnityEngine;

public class DDADAndroid  {
	private const string JniCL = "com.cocos2d.fendetec.template.DDJni"; //类绝对路径

    #region 对应的jni区

    private static void _loadAD()
	{
		// The using block releases the Java class reference as soon as the call returns, so every
		// call looks the class up again.
		using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
			jc.CallStatic("loadAD");
		}
	}

    private static void _removeAD()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
			jc.CallStatic("removeAD");
		}
	}

    private static void _showAD(bool show)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
			// CallStatic finds the Java method by its name and argument types, so the bool crosses
			// as a Java boolean and the Java method needs a matching parameter.
			jc.CallStatic("showAD", show);
		}
	}

    private static void _moveAdTopLeft()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
			jc.CallStatic("moveAdTopLeft");
		}
	}
	
    private static void _moveAdTopRight()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
			jc.CallStatic("moveAdTopRight");
		}
	}
	
    private static void _moveAdBottomLeft()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
			jc.CallStatic("moveAdBottomLeft");
		}
	}
	
    private static void _moveAdBottomRight()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
			jc.CallStatic("moveAdBottomRight");
		}
	}

    private static void _showTJ()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
			jc.CallStatic("showTJ");
		}
	}

    private static bool _hasCachedInterstitialAD()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
			// The generic form reads the Java return value as a boolean; DDAD documents calling
			// this before showInterstitialAD.
			return jc.CallStatic<bool>("hasCachedInterstitialAD");
		}
	}
    private static void _showInterstitialAD()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
			jc.CallStatic("showInterstitialAD");
		}
	}
    private static void _cacheInterstitialAD()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
			jc.CallStatic("cacheInterstitialAD");
		}
	}
    #endregion

    #region 对外区
    public static void loadAD()
	{
		_loadAD();
	}
	public static void removeAD()
	{
		_removeAD();
	}
	public static void showAD(bool show)
	{
		_showAD(show);
	}
	
	public static void moveAdTopLeft()
	{
		_moveAdTopLeft();
	}
	
	public static void moveAdTopRight()
	{
		_moveAdTopRight();
	}
	
	public static void moveAdBottomLeft()
	{
		_moveAdBottomLeft();
	}
	
	public static void moveAdBottomRight()
	{
		_moveAdBottomRight();
	}

	public static void showTJ()
	{
		_showTJ();
	}

	public static bool hasCachedInterstitialAD()
	{
		return _hasCachedInterstitialAD();
	}
	public static void showInterstitialAD()
	{
		_showInterstitialAD();
	}
	public static void cacheInterstitialAD()
	{
		_cacheInterstitialAD();
	}
    #endregion


}
