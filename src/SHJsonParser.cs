/*
 * Turns server JSON replies into typed receive objects using LitJson. Each public parse method
 * first calls parseResult, which fills the shared message and status from the RESULT object and
 * returns the root, then reads its own keys from that root. Nested player records, whether the
 * user's own or each friend in a list, go through parseGame. Every private helper sets its out
 * value to null before doing anything else, so an absent section leaves the matching result field
 * null.
 */
using UnityEngine;
using System;
using LitJson;

public class SHJsonParser {
	private static void parseUser(JsonData data, out SHUserInfo result) {
		result = null;
	}
	
	private static void parseGame(JsonData data, out SHUserGame result) {
		result = null;
		// A section counts as absent when the entry is null or its JSON type is None; the helper
		// then logs and returns with result still null.
		if (null == data || data.GetJsonType().Equals(LitJson.JsonType.None)) {
			Debug.Log(">>>>json data is null or the key is not exist!![parseGame]");
			return;
		}
		result = new SHUserGame();
		// Large values are read as double and then narrowed to ulong, which drops any fraction;
		// counters are read as long and narrowed to uint.
		result.UID = (ulong)(double)data["UID"];
		result.UsedTool = (uint)((long)data["BALL_ID"]);
		result.AvatarID = (uint)((long)data["AID"]);
		result.Nick = (string)data["NICKNAME"];
		result.Level = (uint)((long)data["LEVEL_NUM"]);
		result.Exp = (ulong)(double)data["EXP"];
		result.Gems = (ulong)(double)data["GEM"];
		result.Coins = (ulong)(double)data["USER_COINS"];
		result.MaxCoins = (ulong)(double)data["USER_MAX_COINS"];
		result.Wins = (uint)((long)data["WIN_COUNT"]);
		result.Plays = (uint)((long)data["PLAY_COUNT"]);
		// FACEBOOK_UID is optional. FBUID is set only when the entry is non-null and typed,
		// otherwise it keeps its default.
		JsonData fbuidJson = data["FACEBOOK_UID"];
		if (null != fbuidJson && !fbuidJson.GetJsonType().Equals(LitJson.JsonType.None)) {
			result.FBUID = (ulong)(double)fbuidJson;
		}
	}
	
	private static void parseAppVersion(JsonData data, out SHAppVersion result) {
		result = null;
		if (null == data || data.GetJsonType().Equals(LitJson.JsonType.None)) {
			Debug.Log(">>>>json data is null or the key is not exist!![parseAppVersion]");
			return;
		}
		result = new SHAppVersion();
		result.bForceUpdate = (bool)data["FUP"];
		result.bNeedUpdate = (bool)data["NEED_UP"];
		// DEVICE_TYPE is mapped to SHTypeDevice by its numeric value, so the server numbering must
		// match the enum order.
		result.type = (SHTypeDevice)((int)data["DEVICE_TYPE"]);
		result.version = (string)data["VERSION"];
		result.downloadURL = (string)data["DL_URL"];
	}
	
	private static void parseAD(JsonData data, out SHAD result) {
		result = null;
	}
	
	private static void parseStageInfo(JsonData data, out SHStageInfo result) {
		result = null;
	}
	
	private static void parseTapjoyConfig(JsonData data, out SHTapjoyConfig result) {
		result = null;
	}
	
	private static void parseChartboostConfig(JsonData data, out SHChartboostConfig result) {
		result = null;
		if (null == data || data.GetJsonType().Equals(LitJson.JsonType.None)) {
			Debug.Log(">>>>json data is null or the key is not exist!![parseChartboostConfig]");
			return;
		}
		result = new SHChartboostConfig();
		// Field names differ from the keys: STAND_ALONE_NUM fills Switches, NETWORKED_NUM fills
		// OpenApps, and the two _TIME keys fill the Frozen fields; keep this mapping when either
		// side changes.
		result.Switches = (uint)((long)data["STAND_ALONE_NUM"]);
		result.OpenApps = (uint)((long)data["NETWORKED_NUM"]);
		result.FrozenSwitches = (uint)((long)data["STAND_ALONE_TIME"]);
		result.FrozenOpenApps = (uint)((long)data["NETWORKED_TIME"]);
	}

	/// <summary>
	/// Reads RESULT.MSG and RESULT.STATUS into the caller's SHRcv and returns the whole parsed
	/// root, not RESULT, so callers read their payload keys at top level. STATUS true gives
	/// statusSuccess, anything false gives statusFailed.
	/// </summary>
	public static JsonData parseResult(string json, SHRcv result) {
		JsonData dataRcv = JsonMapper.ToObject(json);
		JsonData data = dataRcv["RESULT"];
		result.message = (string)data["MSG"];
		result.status = ((bool)data["STATUS"]) ? SHStatus.statusSuccess : SHStatus.statusFailed;
		return dataRcv;
	}
	
	public static void parseLogin(string json, out SHRcvLogin result) {
		result = new SHRcvLogin();
		JsonData data = parseResult(json, result);
		parseAD(data["SYS_OPENMESS_INFO"], out result.ad);
		parseUser(data["USER_INFO"], out result.user);
		// Each section is parsed independently; a missing section only leaves its own field null.
		parseGame(data["USER_GAMEINFO"], out result.game);
		parseStageInfo(data["SYS_STAGEINFO"], out result.stage);
		parseAppVersion(data["SYS_APP_VERSION_INFO"], out result.version);
		parseTapjoyConfig(data["SYS_TAPJOY_CONF_INFO"], out result.tapjoy);
		parseChartboostConfig(data["SYS_CHARTBOOST_CONF"], out result.chartboost);
		result.sessionID = (string)data["SESSION_ID"];
		result.bUnderMaintain = (bool)data["SERVER_MAINTAIN_FLAG"];
	}
	
	public static void parseIapVerify(string json, out SHRcvIapVerify result) {
		result = new SHRcvIapVerify();
		JsonData data = parseResult(json, result);
		// VALIDATE becomes SHTypeIapVerify by numeric value.
		result.result = (SHTypeIapVerify)((int)data["VALIDATE"]);
	}

	public static void parseFacebookBind(string json, out SHRcvFacebookBind result) {
		result = new SHRcvFacebookBind();
		JsonData data = parseResult(json, result);
		parseGame(data["USER_GAMEINFO"], out result.game);
		JsonData jsonNewFriends = data["NEW_FRIENDS"];
		// The friends array is created only for a present, non-empty list, so callers must handle
		// friends being left unassigned.
		if (null != jsonNewFriends
		    && !jsonNewFriends.GetJsonType().Equals(LitJson.JsonType.None)
		    && jsonNewFriends.Count > 0
		    ) {
			result.friends = new SHUserGame[jsonNewFriends.Count];
			for (int i = 0; i < jsonNewFriends.Count; i++) {
				SHUserGame friend = null;
				// An element that is null or untyped leaves a null slot in the array rather than
				// shrinking it.
				parseGame(jsonNewFriends[i], out friend);
				result.friends[i] = friend;
			}
		}
	}
	
	public static void parseLifeAsk(string json, out SHRcvLifeAsk result) {
		result = new SHRcvLifeAsk();
		JsonData data = parseResult(json, result);
		JsonData jsonFriends = data["FRIENDS"];
		if (null != jsonFriends
		    && !jsonFriends.GetJsonType().Equals(LitJson.JsonType.None)
		    && jsonFriends.Count > 0
		    ) {
			result.friends = new SHUserGame[jsonFriends.Count];
			for (int i = 0; i < jsonFriends.Count; i++) {
				SHUserGame friend = null;
				parseGame(jsonFriends[i], out friend);
				result.friends[i] = friend;
			}
		}
	}
	
	public static void parseLifeReceives(string json, out SHRcvLives result) {
		result = new SHRcvLives();
		JsonData data = parseResult(json, result);
		JsonData jsonFriends = data["FRIENDS"];
		if (null != jsonFriends
		    && !jsonFriends.GetJsonType().Equals(LitJson.JsonType.None)
		    && jsonFriends.Count > 0
		    ) {
			result.friends = new SHUserGame[jsonFriends.Count];
			for (int i = 0; i < jsonFriends.Count; i++) {
				SHUserGame friend = null;
				parseGame(jsonFriends[i], out friend);
				result.friends[i] = friend;
			}
		}
	}
	
	public static void parseLifeConfirms(string json, out SHRcvLifeConfirms result) {
		result = new SHRcvLifeConfirms();
		JsonData data = parseResult(json, result);
		// For {"RESULT":{"MSG":"ok","STATUS":true},"SUCCESS":3}, status becomes statusSuccess and
		// lives becomes 3.
		result.lives = (uint)((long)data["SUCCESS"]);
	}
}
