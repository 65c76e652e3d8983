// Stand-in for the game server: the SHURL endpoints on 127.0.0.1, users, sessions, Facebook binds, life requests and gifts in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
	public sealed class Server
	{
		public string Url;
		/// <summary>The newest app version; null means every client is up to date.</summary>
		public string LatestVersion;
		/// <summary>When a newer version exists, the client must update.</summary>
		public bool ForceUpdate;
		public string DownloadUrl = "https://game-server.example/download";
		/// <summary>Chartboost limits sent at login: STAND_ALONE_NUM, NETWORKED_NUM, STAND_ALONE_TIME, NETWORKED_TIME.</summary>
		public int[] Chartboost = { 3, 3, 600, 600 };
		/// <summary>Receives one line per request (null: silent).</summary>
		public Action<string> Log;

		sealed class User
		{
			public ulong Uid;
			public string Nick, Session, FacebookId, Token;
		}

		private HttpListener listener;
		private readonly object gate = new object();
		private readonly Dictionary<string, User> byDevice = new Dictionary<string, User>();
		private readonly Dictionary<ulong, User> byUid = new Dictionary<ulong, User>();
		private readonly HashSet<(ulong from, ulong to)> asks = new HashSet<(ulong, ulong)>();
		private readonly HashSet<(ulong from, ulong to)> gifts = new HashSet<(ulong, ulong)>();
		private ulong nextUid = 10001;

		// 1x1 grey PNG
		private static readonly byte[] avatarPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGNoAAAAggCBd81ytgAAAABJRU5ErkJggg==");

		public static Server Start(int port = 0)
		{
			for (int attempt = 0; ; attempt++) {
				int p = port;
				if (p == 0) {
					TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
					probe.Start();
					p = ((IPEndPoint)probe.LocalEndpoint).Port;
					probe.Stop();
				}
				Server server = new Server();
				server.Url = "http://127.0.0.1:" + p;
				server.listener = new HttpListener();
				server.listener.Prefixes.Add(server.Url + "/");
				try {
					server.listener.Start();
				} catch (HttpListenerException) {
					if (port != 0 || attempt > 5) throw;
					continue;
				}
				new Thread(server.Loop) { IsBackground = true, Name = "GameServer" }.Start();
				return server;
			}
		}

		public void Stop()
		{
			try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
		}

		private void Loop()
		{
			while (true) {
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); } catch (Exception) { return; }
				try {
					lock (gate) Handle(ctx);
				} catch (Exception e) {
					Log?.Invoke("[server] error " + e.Message);
					try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch (Exception) { }
				}
			}
		}

		private void Handle(HttpListenerContext ctx)
		{
			string path = ctx.Request.Url.AbsolutePath;
			HttpListenerResponse res = ctx.Response;
			if (path.StartsWith("/avatar/")) {
				string fbid = path.Substring(8);
				Log?.Invoke("[server] GET " + path);
				if (FindByFacebook(fbid) == null) {
					res.StatusCode = 404;
					res.Close();
				} else {
					res.ContentType = "image/png";
					res.Close(avatarPng, false);
				}
				return;
			}
			string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
			Dictionary<string, string> form = ParseForm(body);
			Log?.Invoke("[server] " + path + " " + body);
			JsonData reply = Reply(path, form, out int status);
			res.StatusCode = status;
			res.ContentType = "application/json";
			res.Close(Encoding.UTF8.GetBytes(reply.ToJson()), false);
		}

		private JsonData Reply(string path, Dictionary<string, string> f, out int status)
		{
			status = 200;
			if (path == "/user/login/v1.0") return Login(f);
			User me = null;
			if (ulong.TryParse(Field(f, "userid"), out ulong uid)) byUid.TryGetValue(uid, out me);
			if (!path.StartsWith("/friend/") && !path.StartsWith("/user/") && !path.StartsWith("/goods/")) {
				status = 404;
				return Result(false, "Unknown request");
			}
			if (me == null || me.Session != Field(f, "sessionid")) return Result(false, "Session expired, please login again");
			JsonData r;
			int n = 0;
			switch (path) {
			case "/friend/bind/facebook/v1.0":
				string fbid = Field(f, "facebookuid");
				if (fbid == "") return Result(false, "No Facebook account given");
				User old = FindByFacebook(fbid);
				if (old != null) old.FacebookId = null;
				me.FacebookId = fbid;
				if (Field(f, "nickname") != "") me.Nick = Field(f, "nickname");
				r = Result(true, "Facebook bound");
				r["USER_GAMEINFO"] = Game(me);
				r["NEW_FRIENDS"] = Games(Resolve(f, "fbuids", me));
				return r;
			case "/friend/asklife/v1.0":
				foreach (User u in Resolve(f, "fbuids", me)) { asks.Add((me.Uid, u.Uid)); n++; }
				return Result(true, "Asked " + n + " friends");
			case "/friend/asklife/received/v1.0":
				r = Result(true, "Life requests");
				r["FRIENDS"] = Games(Senders(asks, me));
				return r;
			case "/friend/givelife/v1.0":
			case "/friend/fblife/v1.0":
				foreach (User u in Resolve(f, path == "/friend/fblife/v1.0" ? "fbuids" : "fuids", me)) {
					asks.Remove((u.Uid, me.Uid));
					gifts.Add((me.Uid, u.Uid));
					n++;
				}
				return Result(true, "Sent " + n + " lives");
			case "/friend/givelife/list/v1.0":
				r = Result(true, "Gifts");
				r["FRIENDS"] = Games(Senders(gifts, me));
				return r;
			case "/friend/givelife/accept/v1.0":
				foreach (User u in Resolve(f, "fuids", me)) {
					if (gifts.Remove((u.Uid, me.Uid))) n++;
				}
				r = Result(true, "Accepted " + n + " lives");
				r["SUCCESS"] = n;
				return r;
			case "/user/iospush/create/v1.0":
				me.Token = Field(f, "token");
				return Result(true, "Token saved");
			case "/goods/androidverify/v1.0":
				r = Result(true, "Receipt is not valid");
				r["VALIDATE"] = 2;	// SHTypeIapVerify.iapInvalidate
				return r;
			}
			status = 404;
			return Result(false, "Unknown request");
		}

		private JsonData Login(Dictionary<string, string> f)
		{
			string device = Field(f, "deviceid");
			if (device == "") device = Field(f, "mac");
			if (!byDevice.TryGetValue(device, out User me)) {
				me = new User { Uid = nextUid++, Nick = Field(f, "nickname") };
				byDevice[device] = me;
				byUid[me.Uid] = me;
			}
			me.Session = Guid.NewGuid().ToString("N");
			string clientVersion = Field(f, "version");
			bool needUp = LatestVersion != null && IsNewer(LatestVersion, clientVersion);

			JsonData version = new JsonData();
			version["FUP"] = needUp && ForceUpdate;
			version["NEED_UP"] = needUp;
			version["DEVICE_TYPE"] = int.TryParse(Field(f, "devicetype"), out int type) ? type : 2;
			version["VERSION"] = LatestVersion ?? clientVersion;
			version["DL_URL"] = DownloadUrl;
			JsonData chartboost = new JsonData();
			chartboost["STAND_ALONE_NUM"] = Chartboost[0];
			chartboost["NETWORKED_NUM"] = Chartboost[1];
			chartboost["STAND_ALONE_TIME"] = Chartboost[2];
			chartboost["NETWORKED_TIME"] = Chartboost[3];

			JsonData r = Result(true, "Login succeeded");
			r["SYS_OPENMESS_INFO"] = null;
			r["USER_INFO"] = null;
			r["USER_GAMEINFO"] = Game(me);
			r["SYS_STAGEINFO"] = null;
			r["SYS_APP_VERSION_INFO"] = version;
			r["SYS_TAPJOY_CONF_INFO"] = null;
			r["SYS_CHARTBOOST_CONF"] = chartboost;
			r["SESSION_ID"] = me.Session;
			r["SERVER_MAINTAIN_FLAG"] = false;
			return r;
		}

		private static bool IsNewer(string latest, string client)
		{
			if (Version.TryParse(latest, out Version a) && Version.TryParse(client, out Version b)) return a > b;
			return latest != client;
		}

		private static JsonData Result(bool ok, string msg)
		{
			JsonData result = new JsonData();
			result["MSG"] = msg;
			result["STATUS"] = ok;
			JsonData r = new JsonData();
			r["RESULT"] = result;
			return r;
		}

		/// <summary>The game record SHJsonParser.parseGame reads; (double) casts get a decimal point. Balances are not kept here: 0.</summary>
		private static JsonData Game(User u)
		{
			JsonData g = new JsonData();
			g["UID"] = (double)u.Uid;
			g["BALL_ID"] = 0;
			g["AID"] = 0;
			g["NICKNAME"] = u.Nick ?? "";
			g["LEVEL_NUM"] = 0;
			g["EXP"] = 0.0;
			g["GEM"] = 0.0;
			g["USER_COINS"] = 0.0;
			g["USER_MAX_COINS"] = 0.0;
			g["WIN_COUNT"] = 0;
			g["PLAY_COUNT"] = 0;
			g["FACEBOOK_UID"] = double.TryParse(u.FacebookId, NumberStyles.Float, CultureInfo.InvariantCulture, out double fb) ? new JsonData(fb) : null;
			return g;
		}

		private static JsonData Games(IEnumerable<User> users)
		{
			JsonData a = new JsonData();
			a.SetJsonType(JsonType.Array);
			foreach (User u in users) a.Add(Game(u));
			return a;
		}

		private IEnumerable<User> Senders(HashSet<(ulong from, ulong to)> set, User me)
		{
			List<User> list = new List<User>();
			foreach (var e in set) {
				if (e.to == me.Uid && byUid.TryGetValue(e.from, out User u)) list.Add(u);
			}
			list.Sort((a, b) => a.Uid.CompareTo(b.Uid));
			return list;
		}

		private User FindByFacebook(string fbid)
		{
			if (string.IsNullOrEmpty(fbid)) return null;
			foreach (User u in byUid.Values) {
				if (u.FacebookId == fbid) return u;
			}
			return null;
		}

		/// <summary>The users a JSON array of ids names (game UIDs for the key fuids, else bound Facebook ids), without me.</summary>
		private List<User> Resolve(Dictionary<string, string> f, string key, User me)
		{
			List<User> list = new List<User>();
			JsonData ids;
			try { ids = JsonMapper.ToObject(Field(f, key)); } catch (Exception) { return list; }
			if (ids == null || !ids.IsArray) return list;
			for (int i = 0; i < ids.Count; i++) {
				if (ids[i] == null) continue;
				string id = ids[i].IsString ? (string)ids[i] : ids[i].ToString();
				User u = null;
				if (key != "fuids") u = FindByFacebook(id);
				else if (ulong.TryParse(id, out ulong uid)) byUid.TryGetValue(uid, out u);
				if (u != null && u != me && !list.Contains(u)) list.Add(u);
			}
			return list;
		}

		private static string Field(Dictionary<string, string> f, string key)
		{
			return f.TryGetValue(key, out string v) ? v : "";
		}

		private static Dictionary<string, string> ParseForm(string body)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (string pair in body.Split('&')) {
				int eq = pair.IndexOf('=');
				if (eq > 0) form[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			return form;
		}
	}
}
