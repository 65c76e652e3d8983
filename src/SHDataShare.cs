using UnityEngine;
using System;
using LitJson;

/// <summary>
/// Data shared by every scene: the login result with the local game record, the tool tables, the
/// chosen stage and level and the pending friend messages. The game record is the device's save,
/// there before any login.
/// </summary>
public class SHDataShare {
	/// <summary>
	/// Raised when a login started by Login finishes, with or without success. Subscribers stay on
	/// until they remove themselves.
	/// </summary>
	public static event loginDidFinish loginEvent;

	// The rest of the record goes here as JSON, coins and golds to SHConstant.kCoins/kGolds.
	private const string kUserGame = "kUserGame";
	// A login without an answer after this many seconds no longer holds back a new one.
	private const double loginTimeout = 30.0;

	private static SHDataShare m_instance;
	private static GameObject m_shareObject;

	public static SHDataShare Instance {
		get {
			if (null == m_instance) {
				m_instance = new SHDataShare();
			}
			return m_instance;
		}
	}

	/// <summary>
	/// Kept across scene loads; components that live as long as the data (SHLifeRequest) are added
	/// to it.
	/// </summary>
	public static GameObject ShareGameObject {
		get {
			if (null == m_shareObject) {
				m_shareObject = new GameObject("SHDataShare");
				GameObject.DontDestroyOnLoad(m_shareObject);
			}
			return m_shareObject;
		}
	}

	public SHRcvLogin rcvLogin;
	public SHRcvLives rcvAskLives;
	public SHRcvLives rcvSendLives;

	public ArmorInfo armor;
	public MissileInfo missile;
	public RepairInfo repair;

	public int stageIndex = 0;
	public int levelIndex = 0;
	public bool shouldPopWeapon = false;
	public bool chartboostShown = false;

	private SHInterfaceLogin loginSender;
	private DateTime loginStarted;
	private SHInterfaceUpload uploadSender;

	private SHDataShare() {
		rcvLogin = new SHRcvLogin();
		rcvLogin.game = LoadGame();
		PSJsonParser.ParseArmor("armor", out armor);
		PSJsonParser.ParseMissle("missile", out missile);
		PSJsonParser.ParseRepair("repair", out repair);
	}

	#region login
	/// <summary>
	/// True until a login has succeeded and given a session.
	/// </summary>
	public bool isNeedLogin() {
		return SHStatus.statusSuccess != rcvLogin.status || string.IsNullOrEmpty(rcvLogin.sessionID);
	}

	/// <summary>
	/// Subscribes callback to loginEvent and starts a login, unless one is already under way: then
	/// its answer serves this caller too, so all waiting requests use the same session.
	/// </summary>
	public void Login(loginDidFinish callback) {
		if (null != callback) {
			loginEvent -= callback;
			loginEvent += callback;
		}
		if (null != loginSender && (DateTime.Now - loginStarted).TotalSeconds < loginTimeout) {
			return;
		}
		SHSendLogin send = new SHSendLogin();
		send.fillData();
		loginStarted = DateTime.Now;
		loginSender = new SHInterfaceLogin();
		loginSender.loginDelegate = LoginDidFinishCallback;
		loginSender.login(send);
	}

	/// <summary>
	/// The server keeps no coins, tools or upgrades (no request stores them), so the device's
	/// record keeps those; the player's identity and server counters come from the reply.
	/// </summary>
	private void LoginDidFinishCallback(SHInterface net, SHRcvLogin result) {
		if (net != loginSender) {
			return;
		}
		loginSender = null;
		if (SHStatus.statusSuccess == result.status) {
			SHUserGame local = rcvLogin.game;
			SHUserGame server = result.game;
			if (null != server) {
				local.UID = server.UID;
				local.Nick = server.Nick;
				local.AvatarID = server.AvatarID;
				local.UsedTool = server.UsedTool;
				local.Level = server.Level;
				local.Exp = server.Exp;
				local.MaxCoins = server.MaxCoins;
				local.Wins = server.Wins;
				local.Plays = server.Plays;
				local.FBUID = server.FBUID;
			}
			result.game = local;
			rcvLogin = result;
			SaveGame();
		} else {
			Debug.Log(">>>login failed: " + result.message);
		}
		if (null != loginEvent) {
			loginEvent(net, result);
		}
	}
	#endregion

	#region local save
	public void SaveGame() {
		SHUserGame game = rcvLogin.game;
		JsonData data = new JsonData();
		data["UID"] = (long)game.UID;
		data["BALL_ID"] = (long)game.UsedTool;
		data["AID"] = (long)game.AvatarID;
		data["NICKNAME"] = game.Nick;
		data["LEVEL_NUM"] = (long)game.Level;
		data["EXP"] = (long)game.Exp;
		data["USER_MAX_COINS"] = (long)game.MaxCoins;
		data["WIN_COUNT"] = (long)game.Wins;
		data["PLAY_COUNT"] = (long)game.Plays;
		data["FACEBOOK_UID"] = (long)game.FBUID;
		data["LEVEL_ARMOR"] = (long)game.LevelArmor;
		data["LEVEL_MISSILE_CD"] = (long)game.LevelMissileCD;
		data["LEVEL_MISSILE_SLOTS"] = (long)game.LevelMissileSlots;
		data["LEVEL_REPAIR_SLOTS"] = (long)game.LevelRepairSlots;
		data["REPAIRS"] = (long)game.Repairs;
		data["MISSILES"] = (long)game.Missiles;
		PlayerPrefs.SetString(kUserGame, data.ToJson());
		PlayerPrefs.SetString(SHConstant.kCoins, game.Coins.ToString());
		PlayerPrefs.SetString(SHConstant.kGolds, game.Gems.ToString());
		PlayerPrefs.Save();
	}

	/// <summary>
	/// A first run gets the SHConstant defaults.
	/// </summary>
	private static SHUserGame LoadGame() {
		string json = PlayerPrefs.GetString(kUserGame);
		JsonData data = string.IsNullOrEmpty(json) ? null : JsonMapper.ToObject(json);
		SHUserGame game = new SHUserGame();
		game.UID = (ulong)Read(data, "UID", SHConstant.invalidatedUID);
		game.UsedTool = (uint)Read(data, "BALL_ID", 0);
		game.AvatarID = (uint)Read(data, "AID", 0);
		game.Nick = null != data && data.ContainsKey("NICKNAME") ? (string)data["NICKNAME"] : string.Empty;
		game.Level = (uint)Read(data, "LEVEL_NUM", 0);
		game.Exp = (ulong)Read(data, "EXP", 0);
		game.MaxCoins = (ulong)Read(data, "USER_MAX_COINS", 0);
		game.Wins = (uint)Read(data, "WIN_COUNT", 0);
		game.Plays = (uint)Read(data, "PLAY_COUNT", 0);
		game.FBUID = (ulong)Read(data, "FACEBOOK_UID", 0);
		game.LevelArmor = (uint)Read(data, "LEVEL_ARMOR", 0);
		game.LevelMissileCD = (uint)Read(data, "LEVEL_MISSILE_CD", 0);
		game.LevelMissileSlots = (uint)Read(data, "LEVEL_MISSILE_SLOTS", 0);
		game.LevelRepairSlots = (uint)Read(data, "LEVEL_REPAIR_SLOTS", 0);
		game.Repairs = (uint)Read(data, "REPAIRS", SHConstant.defaultRepairs);
		game.Missiles = (uint)Read(data, "MISSILES", SHConstant.defaultMissles);

		ulong value;
		game.Coins = ulong.TryParse(PlayerPrefs.GetString(SHConstant.kCoins), out value) ? value : SHConstant.defaultCoins;
		game.Gems = ulong.TryParse(PlayerPrefs.GetString(SHConstant.kGolds), out value) ? value : SHConstant.defaultGolds;
		return game;
	}

	private static long Read(JsonData data, string key, long defaultValue) {
		return null != data && data.ContainsKey(key) ? (long)data[key] : defaultValue;
	}
	#endregion

	#region friends' missiles
	/// <summary>
	/// Friends asking for a missile, or null when there are none.
	/// </summary>
	public SHUserGame[] getAskLivesUsers() {
		return Users(rcvAskLives);
	}

	/// <summary>
	/// Friends who sent a missile, or null when there are none.
	/// </summary>
	public SHUserGame[] getSendLiveUsers() {
		return Users(rcvSendLives);
	}

	private static SHUserGame[] Users(SHRcvLives lives) {
		return null != lives && null != lives.friends && lives.friends.Length > 0 ? lives.friends : null;
	}
	#endregion

	#region push
	public void showNotification(string message) {
		SHMessageBox.ShowMessageBox(Localization.instance.Get("Tips"), message, Localization.instance.Get("OK"));
	}

	public void uploadToken(string token) {
		SHSendToken send = new SHSendToken();
		send.fillData();
		send.token = token;
		uploadSender = new SHInterfaceUpload();
		uploadSender.uploadTokenDelegate = UploadTokenDidFinish;
		uploadSender.uploadToken(send);
	}

	private void UploadTokenDidFinish(SHInterface net, SHRcv result) {
		Debug.Log(">>>push token upload: " + result.status);
		if (net == uploadSender) {
			uploadSender = null;
		}
	}
	#endregion
}
