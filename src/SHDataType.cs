/*
 * Defines the request and response objects exchanged with the game's HTTP server, along with
 * shared constants and the URL and form-field templates used to build POST bodies. Each SHSend
 * subclass is filled by fillData from app helpers and from the login result stored in SHDataShare.
 * It is then turned into a url-encoded body through the SHURL templates and commonPostFields. Each
 * SHRcv subclass starts out marked as failed, and SHJsonParser populates it from the server's
 * reply text. The login response must already be stored before any fillData runs, because the base
 * method reads the user ID and session ID from it.
 */
using UnityEngine;

//MARK: received from remote http server.
public class SHRcv {
	public string message;
	/// <summary>
	/// Starts as failed, so a result the parser never fills, or one created for a failed login,
	/// reads as a failure.
	/// </summary>
	public SHStatus status = SHStatus.statusFailed;
}

public class SHRcvLogin : SHRcv {


	public bool bUnderMaintain;
	public uint secondsPerLife;

	public SHUserGame game;
	public SHAppVersion version;
	public SHChartboostConfig chartboost;
	public SHAD ad;
	public SHStageInfo stage;
	public SHTapjoyConfig tapjoy;
	public SHUserInfo user;

	/// <summary>
	/// SHSend.fillData copies this into every later request, turning null into an empty string.
	/// </summary>
	public string sessionID;
}

public class SHRcvIapVerify : SHRcv {
	/// <summary>
	/// Defaults to the error outcome, so an unparsed reply never counts as a verified purchase.
	/// </summary>
	public SHTypeIapVerify result = SHTypeIapVerify.iapError;
}

public class SHRcvFacebookBind : SHRcv {
	public SHUserGame game;
	public SHUserGame[] friends;
}

public class SHRcvLifeAsk : SHRcv {
	public SHUserGame[] friends;
}

public class SHRcvLives : SHRcv {
	public SHUserGame[] friends;
}

public class SHRcvLifeConfirms : SHRcv {
	public uint lives;
}

//MARK: send to remote http server.
public class SHSend {
	public ulong uid = 0;
	public string version;
	public string sessionID;
	public string languageCode;
	/// <summary>
	/// Sent with the d format, so the body carries the enum's numeric value, not its name.
	/// </summary>
	public SHTypeDevice deviceType = SHTypeDevice.deviceAndroid; 
	
	/// <summary>
	/// Stamps the fields every request shares. The derived fillData methods call this first and
	/// then add their own fields.
	/// </summary>
	public virtual void fillData()
	{
		version = DDAplication.getAppVersion();
		languageCode = DDAplication.getLanguageCode();
		// Dereferences rcvLogin and its game, so a login result must already be stored when this
		// runs.
		uid = SHDataShare.Instance.rcvLogin.game.UID;
		sessionID = null == SHDataShare.Instance.rcvLogin.sessionID ? string.Empty : SHDataShare.Instance.rcvLogin.sessionID;
		deviceType = SHTypeDevice.deviceAndroid;
	}
}

public class SHSendToken : SHSend {
	public string token;
	public string deviceID;
	
	public override void fillData()
	{
		base.fillData();
		deviceID = DDAplication.getDeviceID();
	}
}

public class SHSendLogin : SHSend {
	public string nickName;
	public string deviceID;
	public string macAddress;
	public string countryCode;

	/// <summary>
	/// Resolves the device identity for login and makes the chosen value persist across launches.
	/// </summary>
	public override void fillData()
	{
		base.fillData();
		
		// Holds the identifier saved by an earlier launch; it is empty on first run.
		string mac = PlayerPrefs.GetString(SHConstant.kDeviceMac);
		deviceID = DDAplication.getDeviceID();
		nickName = DDAplication.getDeviceName();
		macAddress = string.IsNullOrEmpty(mac) ? DDAplication.getDeviceMac() : mac;
		countryCode = DDAplication.getCountryCode();
		
		// The device ID wins over the MAC, and whichever is non-empty fills both fields. For
		// example, if deviceID is empty and macAddress is "M", both become "M"; if deviceID is
		// "D", both become "D".
		if (!string.IsNullOrEmpty(deviceID)) {
			macAddress = deviceID;
		} else if (!string.IsNullOrEmpty(macAddress)) {
			deviceID = macAddress;
		}
		
		// Persists the result only when nothing was stored yet, so the first resolved value is
		// reused by later launches as the MAC fallback.
		if (string.IsNullOrEmpty(mac) && !string.IsNullOrEmpty(macAddress)) {
			PlayerPrefs.SetString(SHConstant.kDeviceMac, macAddress);
			PlayerPrefs.Save();
		}
	}
}

public class SHSendIapVerify : SHSend {
	public string receipt;
	public SHTypeIapGoods type;
	public string orderID;
}

public class SHSendFacebookBind : SHSend {
	public double expireDate;
	public string facebookID;
	public string facebookNick;
	public string accessToken;
	public string friendsJson;
}

//MARK: life
public class SHSendAskLife : SHSend {
	public string friendsJson;
}

public class SHSendLife : SHSend {
	public string friendsJson;
}

public class SHSendConfirmLife : SHSend {
	public string friendsJson;
}

/// <summary>
/// Game-wide tuning values, dialog depths, scene paths and PlayerPrefs keys.
/// </summary>
public class SHConstant {
	public const int invalidatedUID = 0;
	
	/// <summary>
	/// Seconds between polls: 300 is five minutes and 360 is six.
	/// </summary>
	public const float pollSpanSend = 300f; 							//second
	public const float pollSpanRequest = 360f; 							//second
	
	//gold and coin
	public const ulong defaultCoins = 1000;
	public const ulong defaultGolds = 8;
	public const uint defaultRepairs = 0;
	public const uint defaultMissles = 3;
	public const uint maxMissles = 5;
	
	/// <summary>
	/// Seconds in a day, 24 × 3600.
	/// </summary>
	public const int dailySecs = 86400; 								//24 * 3600
	
	//dialog depth
	public const int depthMessageDialog = 100;
	/// <summary>
	/// The message dialog's depth (100) is above the full-screen dialog's (10).
	/// </summary>
	public const int depthFullScreenDialog = 10;
	
	//NGUI screen
	public const float designWidth = 960f;
	/// <summary>
	/// The design resolution is 960 × 640, a 3:2 aspect ratio.
	/// </summary>
	public const float designHeight = 640f;
	
	public const string pathAtlasSD = "AltasSD/";
	public const string pathAtlasHD = "AltasHD/";
	/// <summary>
	/// These three paths form one chain in the scene: camera, then anchor under it, then panel
	/// under the anchor.
	/// </summary>
	public const string pathNguiCamera = "/UI Root (2D)/Camera";
	public const string pathNguiAnchor = "/UI Root (2D)/Camera/Anchor";
	public const string pathNguiPanel = "/UI Root (2D)/Camera/Anchor/Panel";

	public const string kNoAD = "kNoAD";
	public const string kSoundOn = "kSoundOn";
	public const string kMusicOn = "kMusicOn";
	
	public const string kFacebookBind = "kFacebookBind";
	public const string kFacebookUID = "kFacebookUID";
	public const string kFacebookNick = "kFacebookNick";
	public const string kFacebookAvatar = "kFacebookAvatar";
	public const string kFacebookGender = "kFacebookGender";
	public const string kFacebookAccessToken = "kFacebookAccessToken";
	public const string kFacebookExpirationDate = "kFacebookExpirationDate";
	public const string kFacebookFriends = "kFacebookFriends";
	
	public const string kSensitivity = "kSensitivity";
	
	public const string kChartboostTime = "kChartboostTime";
	public const string kChartboostCount = "kChartboostCount";
	public const string kChartboostTimeLobby = "kChartboostTimeLobby";
	public const string kChartboostCountLobby = "kChartboostCountLobby";

	/// <summary>
	/// The PlayerPrefs key under which SHSendLogin.fillData stores the resolved device identifier.
	/// </summary>
	public const string kDeviceMac = "kDeviceMac";

	public const string kCoins = "kCoins";
	public const string kGolds = "kGolds";

	public const string kDailySent = "kDailySent";
}

//MARK: remote http server urls and post fields.
public class SHURL {
	/// <summary>
	/// Every endpoint path below is appended to this root to form the request URL.
	/// </summary>
	public const string URL_ROOT = "https://game-server.example";
	/// <summary>
	/// Same template as URL_FIELDS_COMMON; commonPostFields formats with the latter.
	/// </summary>
	public const string URL_COMMON = "lang={0:s}&devicetype={1:d}&userid={2:d}&sessionid={3:s}&version={4:s}";
	
	public const string URL_LOGIN = "/user/login/v1.0";
	public const string URL_ASKFOR_LIFE = "/friend/asklife/v1.0";
	public const string URL_LIFE_REQUEST = "/friend/asklife/received/v1.0";
	public const string URL_SEND_LIFE = "/friend/givelife/v1.0";
	public const string URL_RECEIVE_LIFE = "/friend/givelife/list/v1.0";
	public const string URL_ACCEPT_LIFE = "/friend/givelife/accept/v1.0";
	public const string URL_FB_SEND_LIFE = "/friend/fblife/v1.0";
	public const string URL_FACEBOOK_BIND = "/friend/bind/facebook/v1.0";
	public const string URL_IAP_VERIFY = "/goods/androidverify/v1.0";
	public const string URL_UPLOAD_TOKEN = "/user/iospush/create/v1.0";
	
	public const string URL_FIELDS_COMMON = "lang={0:s}&devicetype={1:d}&userid={2:d}&sessionid={3:s}&version={4:s}";
	/// <summary>
	/// The login coroutine fills these in this order: country, device ID, escaped MAC, escaped
	/// nickname.
	/// </summary>
	public const string URL_FIELDS_LOGIN = "country={0:s}&deviceid={1:d}&mac={2:s}&nickname={3:s}";
	public const string URL_FIELDS_UPLOAD_TOKEN = "token={0:s}&deviceid={1:s}";
	/// <summary>
	/// The f specifier writes the expiry date as a fixed-point number.
	/// </summary>
	public const string URL_FIELDS_FACEBOOK_BIND = "facebookuid={0:s}&accesstoken={1:s}&expirationdate={2:f}&fbuids={3:s}&nickname={4:s}";
	public const string URL_FIELDS_ASKFOR_LIFE = "fbuids={0:s}";
	public const string URL_FIELDS_SEND_LIFE = "fuids={0:s}";
	public const string URL_FIELDS_ACCEPT_LIFE = "fuids={0:s}";
	public const string URL_FIELDS_FB_SEND_LIFE = "fbuids={0:s}";
	public const string URL_FIELDS_IAP_VERIFY = "receiptdata={0:s}&goodtype={1:d}&orderid={2:s}";
	
	/// <summary>
	/// Builds the shared tail of every POST body. Only the version is URL-escaped. Example: "en",
	/// the device enum, uid 42, session "abc" and version "1.0" give
	/// "lang=en&amp;devicetype=&lt;enum
	/// number&gt;&amp;userid=42&amp;sessionid=abc&amp;version=1.0".
	/// </summary>
	public static string commonPostFields(SHSend data)
	{
		string version = WWW.EscapeURL(data.version);
		return string.Format(URL_FIELDS_COMMON, 
		                     data.languageCode, data.deviceType, data.uid, data.sessionID, version);
	}
}
