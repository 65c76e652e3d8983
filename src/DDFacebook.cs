using UnityEngine;
using LitJson;

/// <summary>
/// Static front for the Facebook plugin. One callback of each kind is kept; the native side answers
/// by name on the GameObject "DDFacebook", which the first call creates when the scene has none.
/// </summary>
public class DDFacebook : MonoBehaviour
{
	private const string ReceiverName = "DDFacebook";
	private static FBLoginDelegate loginDelegate;
	private static FBGetFriendsDelegate friendsDelegate;
	private static FBSendRequstDelegate requestDelegate;

	/**************************public func*****************************/
	public static bool isSessionOpen()
	{
		return DDFacebookAndroid.isSessionOpen();
	}

	//登录, 结果经 didLogin 返回
	public static void login(FBLoginDelegate callback)
	{
		loginDelegate = callback;
		CreateReceiver();
		DDFacebookAndroid.login();
	}

	//好友列表 (JSON 数组, 每项 id 和 name), 结果经 didGetFriends 返回
	public static void getFriends(FBGetFriendsDelegate callback)
	{
		friendsDelegate = callback;
		CreateReceiver();
		DDFacebookAndroid.getFriends();
	}

	//发送请求, 回调收到选中好友 id 的 JSON 数组
	public static void sendRequest(string data, string to, string title, string message, string filters, FBSendRequstDelegate callback)
	{
		requestDelegate = callback;
		CreateReceiver();
		DDFacebookAndroid.sendRequest(data, to, title, message, filters);
	}

	public static string avatarURL(string uid)
	{
		return DDFacebookAndroid.avatarURL(uid);
	}

	private static void CreateReceiver()
	{
		if (null == GameObject.Find(ReceiverName)) {
			GameObject receiver = new GameObject(ReceiverName);
			receiver.AddComponent<DDFacebook>();
			DontDestroyOnLoad(receiver);
		}
	}

	// Each callback is cleared before it runs, so it may start the next call of its kind.
	private void didLogin(string message)
	{
		JsonData data = JsonMapper.ToObject(message);
		FBLoginDelegate callback = loginDelegate;
		loginDelegate = null;
		if (null != callback) {
			callback((string)data["error"], (string)data["uid"], (string)data["nick"], (string)data["avatar"], (string)data["gender"],
			         (string)data["accessToken"], double.Parse((string)data["expirationDate"], System.Globalization.CultureInfo.InvariantCulture));
		}
	}

	private void didGetFriends(string message)
	{
		JsonData data = JsonMapper.ToObject(message);
		FBGetFriendsDelegate callback = friendsDelegate;
		friendsDelegate = null;
		if (null != callback) {
			callback((string)data["error"], data["friends"].ToJson());
		}
	}

	private void didSendRequest(string message)
	{
		JsonData data = JsonMapper.ToObject(message);
		FBSendRequstDelegate callback = requestDelegate;
		requestDelegate = null;
		if (null != callback) {
			callback((string)data["error"], data["to"].ToJson());
		}
	}
}
