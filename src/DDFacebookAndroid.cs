using UnityEngine;

/// <summary>
/// Each call opens a fresh handle on the Java class and disposes it right away. The answers of
/// login, getFriends and sendRequest come back later by message to DDFacebook.
/// </summary>
public class DDFacebookAndroid {
	private const string JniCL = "com.cocos2d.fendetec.template.DDJni"; //类绝对路径

	#region jni区
	private static bool _isSessionOpen()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
			return jc.CallStatic<bool>("isSessionOpen");
		}
	}

	private static void _login()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
			jc.CallStatic("login");
		}
	}

	private static void _getFriends()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
			jc.CallStatic("getFriends");
		}
	}

	private static void _sendRequest(string data, string to, string title, string message, string filters)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
			// to is a JSON array of ids; an empty one lets the player pick from all friends.
			jc.CallStatic("sendRequest", data, to, title, message, filters);
		}
	}

	private static string _avatarURL(string uid)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(JniCL)) {
			return jc.CallStatic<string>("avatarURL", uid);
		}
	}
	#endregion

	#region 对外区
	public static bool isSessionOpen()
	{
		return _isSessionOpen();
	}
	public static void login()
	{
		_login();
	}
	public static void getFriends()
	{
		_getFriends();
	}
	public static void sendRequest(string data, string to, string title, string message, string filters)
	{
		_sendRequest(data, to, title, message, filters);
	}
	public static string avatarURL(string uid)
	{
		return _avatarURL(uid);
	}
	#endregion
}
