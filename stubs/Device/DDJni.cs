// Stand-in for the device: the Android Java plug-in class com.cocos2d.fendetec.template.DDJni that the game's wrappers call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.Json;
using UnityEngine;

namespace com.cocos2d.fendetec.template
{
	/// <summary>Device facts; defaults come from this machine, the host overrides them from its command line.</summary>
	public static class DeviceSettings
	{
		public static string DeviceId = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
		public static string DeviceName = Environment.MachineName;
		/// <summary>Facebook account of this device's user; null: a number made from DeviceId.</summary>
		public static string FacebookId;
		/// <summary>null: DeviceName.</summary>
		public static string FacebookName;
		/// <summary>Folder shared by the devices of one test: its users file lists who signed in to Facebook (they are all friends). null: no friends.</summary>
		public static string SharedFolder;
		public static string AppId = "com.cocos2d.fendetec.template";
		public static string AppVersion = "1.0";
		public static string Mac = NetworkInterface.GetAllNetworkInterfaces()
			.Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.OperationalStatus == OperationalStatus.Up && n.GetPhysicalAddress().GetAddressBytes().Length == 6)
			.Select(n => string.Join(":", n.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")))).FirstOrDefault() ?? "02:00:00:00:00:00";
		public static string Language = Locale(0, "en");
		public static string Country = Locale(1, "US");

		/// <summary>From the current culture, else from $LANG (e.g. en_US.UTF-8).</summary>
		private static string Locale(int part, string fallback)
		{
			string name = CultureInfo.CurrentCulture.Name;
			if (name == "") name = (Environment.GetEnvironmentVariable("LANG") ?? "").Split('.')[0];
			string[] parts = name.Split('-', '_');
			return parts.Length > part && parts[part].Length == 2 && parts[0] != "C" ? parts[part] : fallback;
		}
	}

	public static class DDJni
	{
		/// <summary>Names of the GameObjects the answers are sent to (the Java side's UnitySendMessage targets).</summary>
		public static string ApplicationObject = "DDAplication", AdObject = "DDAD", FacebookObject = "DDFacebook", IAPObject = "DDIAP";
		/// <summary>The button the player presses in the exit confirmation: true = exit (answers confirmExitApplicatonMsg), false = cancel (no answer).</summary>
		public static bool ConfirmExit = true;
		/// <summary>Points the offer wall gives when shown (sent as giftsFromTJ); 0: none.</summary>
		public static int OfferWallReward = 0;
		/// <summary>Billing answers unpaid unless a test's own code sets this; nothing else sets it.</summary>
		public static bool AnswerPaidForTests;
		public const string AvatarRoot = "https://game-server.example/avatar/";

		// state that later calls read
		/// <summary>The Java side loads its banner by itself: there is one from the start.</summary>
		public static bool AdLoaded = true, AdVisible = true;
		public static bool InterstitialCached;
		public static string AdCorner = "bottomLeft";
		public static int Badge;
		public static readonly Dictionary<int, string> Notifications = new Dictionary<int, string>();
		private static int orders;

		/// <summary>The engine already logs each call as "[device] method(args)"; this adds what the device did: "[device] method -> outcome".</summary>
		private static void Log(string method, object outcome)
		{
			Engine.Output?.Invoke("[device] " + method + " -> " + outcome);
		}

		private static void Send(string objectName, string method, string message)
		{
			GameObject go = GameObject.Find(objectName);
			if (go == null) Log(method, "no GameObject " + objectName + " to receive " + message);
			else go.SendMessage(method, message);
		}

		// device facts
		public static string getDeviceID() { return DeviceSettings.DeviceId; }
		public static string getDeviceName() { return DeviceSettings.DeviceName; }
		public static string getAppID() { return DeviceSettings.AppId; }
		public static string getAppVersion() { return DeviceSettings.AppVersion; }
		public static string getDeviceMac() { return DeviceSettings.Mac; }
		public static string getCountryID() { return DeviceSettings.Country; }
		public static string getLanguage() { return DeviceSettings.Language; }

		// application services
		public static void setApplicationBadge(int count) { Badge = count; }
		public static void setLocalNotification(string content, int seconds, int notificationID, int badge)
		{
			Notifications[notificationID] = content;
		}
		public static void cancelLocalNotification(int notificationID)
		{
			Log("cancelLocalNotification", Notifications.Remove(notificationID) ? "cancelled" : "none set");
		}
		public static void showMessageBox(string title, string message) { }
		public static void showExitConfirmDlg()
		{
			Log("showExitConfirmDlg", ConfirmExit ? "exit pressed" : "cancel pressed");
			if (ConfirmExit) Send(ApplicationObject, "confirmExitApplicatonMsg", "exit");
		}
		public static void setSoundPlayback() { }
		public static void savePicToAlbum(string filepath) { Log("savePicToAlbum", File.Exists(filepath) ? "saved" : "no such file"); }
		public static void sendEmail(string address, string subject, string body, string picture) { }

		/// <summary>The push service: a remote notification arrives (the host calls this).</summary>
		public static void ReceivePush(string message) { Log("push", message); Send(ApplicationObject, "didReceiveRemoteNotifications", message); }
		/// <summary>The push service: the device registers and gets its token (the host calls this).</summary>
		public static void ReceivePushToken() { Log("push", "token"); Send(ApplicationObject, "didReceiveRemoteNotificationsWithToken", "push-" + DeviceSettings.DeviceId); }

		// ads and offers
		public static void loadAD() { AdLoaded = true; AdVisible = true; }
		public static void removeAD() { AdLoaded = false; AdVisible = false; }
		public static void showAD(bool show) { AdVisible = show && AdLoaded; Log("showAD", AdVisible ? "banner visible" : AdLoaded ? "banner hidden" : "no banner loaded"); }
		public static void moveAdTopLeft() { MoveAd("topLeft"); }
		public static void moveAdTopRight() { MoveAd("topRight"); }
		public static void moveAdBottomLeft() { MoveAd("bottomLeft"); }
		public static void moveAdBottomRight() { MoveAd("bottomRight"); }
		private static void MoveAd(string corner) { AdCorner = corner; }
		public static void showTJ()
		{
			Log("showTJ", "offer wall shown, reward " + OfferWallReward);
			if (OfferWallReward > 0) Send(AdObject, "giftsFromTJ", OfferWallReward.ToString());
		}
		public static bool hasCachedInterstitialAD() { Log("hasCachedInterstitialAD", InterstitialCached); return InterstitialCached; }
		public static void showInterstitialAD() { Log("showInterstitialAD", InterstitialCached ? "shown" : "none cached"); InterstitialCached = false; }
		public static void cacheInterstitialAD() { InterstitialCached = true; }

		// analytics
		public static void flurryLogEvent(string eventName, string jsonParam) { }

		// Facebook
		private static string FacebookId()
		{
			if (!string.IsNullOrEmpty(DeviceSettings.FacebookId)) return DeviceSettings.FacebookId;
			uint hash = 2166136261;
			foreach (char c in DeviceSettings.DeviceId ?? "") hash = (hash ^ c) * 16777619;
			return (100000000000UL + hash).ToString();
		}
		private static string SessionFile { get { return Path.Combine(Application.persistentDataPath, "facebook_session.txt"); } }
		private static string UsersFile { get { return string.IsNullOrEmpty(DeviceSettings.SharedFolder) ? null : Path.Combine(DeviceSettings.SharedFolder, "facebook_users.txt"); } }

		/// <summary>Everyone else who signed in through the shared folder: id and name.</summary>
		private static List<string[]> Friends()
		{
			string file = UsersFile;
			if (file == null || !File.Exists(file)) return new List<string[]>();
			return File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 2 && p[0] != FacebookId()).ToList();
		}

		public static bool isSessionOpen() { return File.Exists(SessionFile); }

		public static void login()
		{
			string id = FacebookId(), name = DeviceSettings.FacebookName ?? DeviceSettings.DeviceName;
			Log("login", "signed in as " + id + " " + name);
			Directory.CreateDirectory(Path.GetDirectoryName(SessionFile));
			File.WriteAllText(SessionFile, id);
			string file = UsersFile;
			if (file != null) {
				Directory.CreateDirectory(DeviceSettings.SharedFolder);
				List<string> lines = File.Exists(file) ? File.ReadAllLines(file).Where(l => !l.StartsWith(id + "\t")).ToList() : new List<string>();
				lines.Add(id + "\t" + name.Replace('\t', ' '));
				File.WriteAllLines(file, lines);
			}
			double expires = DateTimeOffset.UtcNow.AddDays(60).ToUnixTimeSeconds();
			Send(FacebookObject, "didLogin", JsonSerializer.Serialize(new {
				error = "", uid = id, nick = name, avatar = AvatarRoot + id, gender = "",
				accessToken = "token-" + id, expirationDate = expires.ToString(CultureInfo.InvariantCulture) }));
		}

		public static void getFriends()
		{
			List<string[]> friends = Friends();
			Log("getFriends", friends.Count + " friends");
			Send(FacebookObject, "didGetFriends", JsonSerializer.Serialize(new {
				error = isSessionOpen() ? "" : "The session is closed",
				friends = friends.Select(f => new { id = f[0], name = f[1] }) }));
		}

		/// <summary>The request dialog: sent to those of the Facebook ids given in to (a JSON array) that are friends, or to every friend when to is empty.</summary>
		public static void sendRequest(string data, string to, string title, string message, string filters)
		{
			List<string> ids = Friends().Select(f => f[0]).ToList();
			if (!string.IsNullOrEmpty(to)) {
				HashSet<string> given = new HashSet<string>(JsonDocument.Parse(to).RootElement.EnumerateArray().Select(e => e.ToString()));
				ids.RemoveAll(id => !given.Contains(id));
			}
			bool open = isSessionOpen();
			Log("sendRequest", open ? "sent to " + string.Join(",", ids) : "session closed");
			Send(FacebookObject, "didSendRequest", JsonSerializer.Serialize(new {
				error = open ? "" : "The session is closed", to = open ? ids : new List<string>() }));
		}

		public static string avatarURL(string uid) { return AvatarRoot + uid; }

		// billing
		public static void startConsumptionPurchase(string key)
		{
			bool paid = AnswerPaidForTests;
			Log("startConsumptionPurchase", paid ? "paid" : "unpaid");
			int order = ++orders;
			Send(IAPObject, "didFinishPurchase", JsonSerializer.Serialize(new {
				error = paid ? "" : "The payment was not made.",
				receipt = paid ? "receipt-" + key + "-" + order : "",
				order = paid ? "order-" + order : "" }));
		}
	}
}
