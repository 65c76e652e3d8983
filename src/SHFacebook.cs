using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using LitJson;

/// <summary>
/// The game's Facebook account: signs in on the device, reads the friends list and binds the account
/// on the game server. The friends who already play come back from the bind and are kept for
/// GetUsers.
/// </summary>
public class SHFacebook {
	/// <summary>
	/// Raised when a login finishes, with an empty error on success. A callback passed to login is
	/// added here for that login and removed after it has been called.
	/// </summary>
	public event FBLoginDelegate loginEvent;

	private static SHFacebook m_instance;

	public static SHFacebook Instance {
		get {
			if (null == m_instance) {
				m_instance = new SHFacebook();
			}
			return m_instance;
		}
	}

	private SHUserGame[] users;
	private List<FBLoginDelegate> callers = new List<FBLoginDelegate>();
	private bool loggingIn = false;
	private bool binding = false;
	// Held so the facade (and its transport component) lives until the bind answers.
	private SHInterfaceUpload uploader;

	private string uid, nick, avatar, gender, accessToken;
	private double expirationDate;

	private SHFacebook() {}

	public void login(FBLoginDelegate callback) {
		if (null != callback) {
			callers.Add(callback);
			loginEvent += callback;
		}
		// A login already under way is started over; its callers are answered by the new one.
		loggingIn = true;
		DDFacebook.login(FBLoginDelegateCallback);
	}

	/// <summary>
	/// Friends in the game from the last bind (kept in PlayerPrefs between runs); null when there
	/// are none.
	/// </summary>
	public SHUserGame[] GetUsers() {
		if (null == users) {
			string json = PlayerPrefs.GetString(SHConstant.kFacebookFriends);
			JsonData list = string.IsNullOrEmpty(json) ? null : JsonMapper.ToObject(json);
			if (null != list && list.Count > 0) {
				users = new SHUserGame[list.Count];
				for (int i = 0; i < list.Count; i++) {
					users[i] = new SHUserGame();
					users[i].UID = ulong.Parse((string)list[i]["UID"]);
					users[i].Nick = (string)list[i]["NICKNAME"];
					users[i].FBUID = ulong.Parse((string)list[i]["FACEBOOK_UID"]);
				}
			}
		}
		return users;
	}

	/// <summary>
	/// Reads the friends list again and binds, which refreshes GetUsers. Needs an open session.
	/// </summary>
	public void UpdateFriends() {
		if (loggingIn || binding || !DDFacebook.isSessionOpen()) return;
		if (string.IsNullOrEmpty(uid)) {
			uid = PlayerPrefs.GetString(SHConstant.kFacebookUID);
			nick = PlayerPrefs.GetString(SHConstant.kFacebookNick);
			avatar = PlayerPrefs.GetString(SHConstant.kFacebookAvatar);
			gender = PlayerPrefs.GetString(SHConstant.kFacebookGender);
			accessToken = PlayerPrefs.GetString(SHConstant.kFacebookAccessToken);
			double.TryParse(PlayerPrefs.GetString(SHConstant.kFacebookExpirationDate), NumberStyles.Float, CultureInfo.InvariantCulture, out expirationDate);
			if (string.IsNullOrEmpty(uid)) return;
		}
		DDFacebook.getFriends(FBGetFriendsDelegateCallback);
	}

	/// <summary>
	/// The signed-in account is kept in PlayerPrefs, so UpdateFriends can bind again in a later run.
	/// </summary>
	private void FBLoginDelegateCallback(string error, string uid, string nick, string avatar, string gender, string accessToken, double expirationDate) {
		this.uid = uid;
		this.nick = nick;
		this.avatar = avatar;
		this.gender = gender;
		this.accessToken = accessToken;
		this.expirationDate = expirationDate;
		if (string.IsNullOrEmpty(error)) {
			PlayerPrefs.SetString(SHConstant.kFacebookUID, uid);
			PlayerPrefs.SetString(SHConstant.kFacebookNick, nick);
			PlayerPrefs.SetString(SHConstant.kFacebookAvatar, avatar);
			PlayerPrefs.SetString(SHConstant.kFacebookGender, gender);
			PlayerPrefs.SetString(SHConstant.kFacebookAccessToken, accessToken);
			PlayerPrefs.SetString(SHConstant.kFacebookExpirationDate, expirationDate.ToString("R", CultureInfo.InvariantCulture));
			PlayerPrefs.Save();
			DDFacebook.getFriends(FBGetFriendsDelegateCallback);
		} else {
			FinishLogin(error);
		}
	}

	private void FBGetFriendsDelegateCallback(string error, string friendsJsonArray) {
		if (!string.IsNullOrEmpty(error)) {
			if (loggingIn) FinishLogin(error);
			return;
		}
		// The server is sent the friends' Facebook ids as a JSON array of strings.
		JsonData json = JsonMapper.ToObject(friendsJsonArray);
		List<SHFacebookUser> friends = new List<SHFacebookUser>();
		for (int i = 0; i < json.Count; i++) {
			SHFacebookUser friend = new SHFacebookUser();
			friend.Id = ulong.Parse((string)json[i]["id"]);
			friend.Name = (string)json[i]["name"];
			friends.Add(friend);
		}
		string[] ids = new string[friends.Count];
		for (int i = 0; i < ids.Length; i++) {
			ids[i] = friends[i].Id.ToString();
		}

		SHSendFacebookBind send = new SHSendFacebookBind();
		send.fillData();
		send.facebookID = uid;
		send.facebookNick = nick;
		send.accessToken = accessToken;
		send.expireDate = expirationDate;
		send.friendsJson = JsonMapper.ToJson(ids);
		binding = true;
		uploader = new SHInterfaceUpload();
		uploader.bindFacebookDelegate = BindFacebookDidFinish;
		uploader.bindFacebook(send);
	}

	private void BindFacebookDidFinish(SHInterface net, SHRcvFacebookBind result) {
		binding = false;
		uploader = null;
		bool success = null != result && result.status == SHStatus.statusSuccess;
		if (success) {
			users = result.friends;
			JsonData list = new JsonData();
			list.SetJsonType(JsonType.Array);
			if (null != users) {
				foreach (SHUserGame user in users) {
					JsonData item = new JsonData();
					item["UID"] = user.UID.ToString();
					item["NICKNAME"] = user.Nick;
					item["FACEBOOK_UID"] = user.FBUID.ToString();
					list.Add(item);
				}
			}
			PlayerPrefs.SetString(SHConstant.kFacebookFriends, list.ToJson());
			PlayerPrefs.SetInt(SHConstant.kFacebookBind, 1);
			PlayerPrefs.Save();
		}
		if (loggingIn) {
			FinishLogin(success ? string.Empty : (null != result && !string.IsNullOrEmpty(result.message) ? result.message : "Network error"));
		}
	}

	private void FinishLogin(string error) {
		loggingIn = false;
		if (null != loginEvent) {
			loginEvent(error, uid, nick, avatar, gender, accessToken, expirationDate);
		}
		foreach (FBLoginDelegate caller in callers) {
			loginEvent -= caller;
		}
		callers.Clear();
	}
}
