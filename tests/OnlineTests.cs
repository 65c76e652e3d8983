using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Jobs 12 and 13 played by two hosts, devices A (Alice) and B (Bob), on one game server stand-in started here.</summary>
	public class OnlineTests : IDisposable
	{
		readonly string shared = HostRun.NewDataFolder(), a = HostRun.NewDataFolder(), b = HostRun.NewDataFolder();
		readonly List<string> seen = new List<string>();
		readonly Server server = Server.Start();

		public OnlineTests() { server.Log = l => { lock (seen) seen.Add(l); }; }
		public void Dispose() { server.Stop(); }

		string Run(string dir, string fb, string name, string commands)
		{
			return HostRun.Run(dir, "step 5\n" + commands, "--server " + server.Url + " --fb-id " + fb + " --name " + name + " --shared \"" + shared + "\"");
		}
		string A(string commands) { return Run(a, "111", "Alice", commands); }
		string B(string commands) { return Run(b, "222", "Bob", commands); }
		string Seen() { lock (seen) return string.Join("\n", seen); }

		/// <summary>What each "show Anchor" printed: the lobby panel and the dialogs on screen.</summary>
		static string[] Shows(string output)
		{
			return output.Split("> show Anchor\n").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray();
		}

		[Fact]
		public void Job12_ConnectBindsAndANewerVersionPrompts()
		{
			server.LatestVersion = "2.0";
			string[] s = Shows(A("click ButtonFacebook\nstep 3\nshow Anchor\nclick MessageBox(Clone)/No\nstep 2\nshow Anchor\n"));
			Assert.Contains("Message \"The new version is released, please update!\"", s[0]);
			Assert.Contains("Label \"Cancel\"", s[0]);
			Assert.DoesNotContain("ButtonFacebook", s[0]);
			Assert.Contains("Message \"Successfully connected to Facebook!\"", s[1]);
			Assert.Contains("/friend/bind/facebook/v1.0 facebookuid=111&", Seen());

			server.ForceUpdate = true;
			string o = A("show Anchor\nclick MessageBox(Clone)/Yes\nstep 2\nshow Anchor\n");
			s = Shows(o);
			Assert.DoesNotContain("ButtonFacebook", s[0]);
			Assert.Contains("Message \"The new version is released, please update!\"", s[0]);
			Assert.DoesNotContain("Cancel", s[0]);
			Assert.Contains("[url] https://game-server.example/download", o);
			Assert.Contains("Message \"The new version is released, please update!\"", s[1]);
		}

		[Fact]
		public void Job13_AskSendAndAcceptMissilesBetweenFriends()
		{
			B("click ButtonFacebook\nstep 3\n");
			A("click ButtonFacebook\nstep 3\nclick ButtonAskFriend\nstep 3\n");
			// B's polling brings A's request; closed unsent (then the daily send to friends closed too), it is
			// shown again at the next lobby visit (as after a mission), and closed there it must not come straight back.
			string[] s = Shows(B("show Anchor\nclick MissleMessageDlg(Clone)/Close\nstep 2\nclick MissleMessageDlg(Clone)/Close\nstep 2\n"
				+ "load LoadLobby\nstep 5\nshow Anchor\nclick MissleMessageDlg(Clone)/Close\nstep 2\nshow Anchor\n"));
			Assert.Contains("Label \"Send an extra missile to Alice\"", s[0]);
			Assert.Contains("Label \"Send an extra missile to Alice\"", s[1]);
			Assert.DoesNotContain("MissleMessageDlg", s[2]);

			// Next start: the daily send first, closed; then A's request, sent.
			s = Shows(B("click MissleMessageDlg(Clone)/Close\nstep 2\nshow Anchor\nclick MissleMessageDlg(Clone)/Send\nstep 3\nshow Anchor\n"));
			Assert.Contains("Label \"Send an extra missile to Alice\"", s[0]);
			Assert.Contains("Message \"Request has been sent\"", s[1]);
			Assert.Contains("/friend/givelife/v1.0 fuids=", Seen());

			// A: the daily send closed, then B's gift: unchecked, all selected again, accepted.
			string o = A("click MissleMessageDlg(Clone)/Close\nstep 2\nclick Items/MissileCell(Clone)\nshow Anchor\n"
				+ "click MissleMessageDlg(Clone)/All\nshow Anchor\nclick MissleMessageDlg(Clone)/Send\nstep 3\nshow Anchor\nprefs\n");
			s = Shows(o);
			Assert.Contains("Label \"Bob give you an extra missile\"", s[0]);
			Assert.Matches("Send sprite=button_accept_\\d \\[off\\]", s[0]);
			Assert.Matches("Send sprite=button_accept_\\d \\[on\\]", s[1]);
			Assert.Contains("Message \"You have got 1 missiles\"", s[2]);
			Assert.Contains("Missiles \"4\"", s[2]);
			Assert.Contains("\"MISSILES\":4", o);
		}

		/// <summary>Requests through Facebook go to friends by their Facebook ids: an ask made before connecting signs in
		/// first; the daily send reaches the friend, and comes once a day.</summary>
		[Fact]
		public void FacebookRequestsReachFriends()
		{
			B("click ButtonFacebook\nstep 3\n");
			Assert.Matches("signed in as 111 Alice(.|\n)*sendRequest -> sent to 222\n", A("click ButtonAskFriend\nstep 3\n"));
			Assert.Contains("/friend/asklife/v1.0 fbuids=[\"222\"]&", Seen());
			string[] s = Shows(A("show Anchor\nclick MissleMessageDlg(Clone)/Send\nstep 3\nshow Anchor\n"));
			Assert.Contains("Label \"Send an extra missile to Bob\"", s[0]);
			Assert.Contains("Message \"Request has been sent\"", s[1]);
			Assert.DoesNotContain("MissleMessageDlg", Shows(A("show Anchor\n"))[0]);
			// B gets A's gift and request together: the gift first (polled first), closed; then the request.
			s = Shows(B("show Anchor\nclick MissleMessageDlg(Clone)/Close\nstep 2\nshow Anchor\n"));
			Assert.Contains("Label \"Alice give you an extra missile\"", s[0]);
			Assert.Contains("Label \"Send an extra missile to Alice\"", s[1]);
		}

		/// <summary>A device that reports no id logs in with its MAC address in both fields.</summary>
		[Fact]
		public void LoginWithoutADeviceIdSendsTheMac()
		{
			HostRun.Run(a, "step 5\nclick ButtonFacebook\nstep 3\n", "--server " + server.Url + " --fb-id 111 --device \"\"");
			var login = System.Text.RegularExpressions.Regex.Match(Seen(), "/user/login/v1.0 country=[^&]*&deviceid=([^&]*)&mac=([^&]*)&");
			Assert.NotEqual("", login.Groups[1].Value);
			Assert.Equal(login.Groups[1].Value, Uri.UnescapeDataString(login.Groups[2].Value));
		}
	}

	/// <summary>Job 19 and the friends' dialog, in process: the test calls the facades and the game's own dialog call.</summary>
	[Collection("engine")]
	public class OnlineEngineTests
	{
		static T Filled<T>(T send) where T : SHSend { send.fillData(); return send; }

		[Fact]
		public void Job19_FacadesReachTheServerAfterOneLogin()
		{
			using (var game = new InProcess(false)) {
				SHRcvLives lives = null;
				SHRcv token = null;
				SHRcvIapVerify verify = null;
				int verified = 0;
				SHRcvLogin login = null;
				var gift = new SHInterfaceGift { lifeRequestsDelegate = (n, r) => lives = r };
				var upload = new SHInterfaceUpload { uploadTokenDelegate = (n, r) => token = r };
				gift.lifeRequests(Filled(new SHSend()));
				upload.uploadToken(Filled(new SHSendToken { token = "token-19" }));
				Engine.Step(3);
				Assert.Equal(SHStatus.statusSuccess, lives.status);
				Assert.Equal(SHStatus.statusSuccess, token.status);
				Assert.False(SHDataShare.Instance.isNeedLogin());
				string seen = game.Seen();
				Assert.StartsWith("[server] /user/login/v1.0 ", seen);
				Assert.Single(seen.Split("/user/login/").Skip(1));
				Assert.Contains("/user/iospush/create/v1.0 token=token-19&", seen);

				var shop = new SHInterfaceShop { verifyDelegate = (n, r) => { verify = r; verified++; } };
				// two purchases verified before the first reply: each is answered
				shop.verify(Filled(new SHSendIapVerify { receipt = "receipt-1", orderID = "order-1", type = SHTypeIapGoods.goodsLife }));
				shop.verify(Filled(new SHSendIapVerify { receipt = "receipt-2", orderID = "order-2", type = SHTypeIapGoods.goodsLife }));
				var loginNow = new SHInterfaceLogin { loginDelegate = (n, r) => login = r };
				loginNow.login(Filled(new SHSendLogin()));
				Engine.Step(3);
				Assert.Equal(SHTypeIapVerify.iapInvalidate, verify.result);
				Assert.Equal(2, verified);
				Assert.Equal(SHStatus.statusSuccess, login.status);
				Assert.False(string.IsNullOrEmpty(login.sessionID));
				GC.KeepAlive(gift); GC.KeepAlive(upload); GC.KeepAlive(shop); GC.KeepAlive(loginNow);
			}
		}

		/// <summary>FBMessage.MaxRandom: with more friends than cells the cells show a random pick, which can be the last friend.</summary>
		[Fact]
		public void MoreFriendsThanCellsCanShowTheLastFriend()
		{
			int cells = FBMessage.maxCells;
			var shown = new HashSet<string>();
			using (var game = new InProcess()) {
				try {
					FBMessage.maxCells = 1;
					for (int seed = 1; seed <= 8; seed++) {
						UnityEngine.Random.seed = seed;
						SH.SHUtility.PopMissleMessageDlg(new[] { InProcess.Friend(1, "Ann"), InProcess.Friend(2, "Zed") }, FBMessageType.ask, null);
						Engine.Step(1);
						shown.Add(global::Program.Find("MissleMessageDlg(Clone)/Items/MissileCell(Clone)/Label").GetComponent<UILabel>().text);
						game.Exec("click MissleMessageDlg(Clone)/Close");
					}
				}
				finally {
					FBMessage.maxCells = cells;
				}
			}
			Assert.Contains("Send an extra missile to Zed", shown);
			Assert.Contains("Send an extra missile to Ann", shown);
		}
	}

	/// <summary>
	/// The host's game inside the test process, on a game server stand-in started here: for what needs the device's
	/// state or the test's own calls. Only for classes in the "engine" collection.
	/// </summary>
	sealed class InProcess : IDisposable
	{
		public readonly Server Server = Server.Start();
		readonly List<string> log = new List<string>(), seen = new List<string>();
		readonly Action<string> output = Engine.Output;

		public InProcess(bool lobby = true)
		{
			Engine.Reset();
			Engine.Output = log.Add;
			Server.Log = l => { lock (seen) seen.Add(l); };
			Engine.DataFolder = HostRun.NewDataFolder();
			Engine.ServerBaseUrl = Server.Url;
			NoSession();
			if (lobby) {
				global::Program.Start(new[] { "--data", Engine.DataFolder, "--server", Server.Url });
				Engine.Step(5);
			}
		}

		/// <summary>The game's statics outlive Engine.Reset: as far as the game knows, it has not logged in yet.</summary>
		public static void NoSession()
		{
			SHDataShare.Instance.rcvLogin.status = SHStatus.statusFailed;
			SHDataShare.Instance.rcvLogin.sessionID = null;
		}

		public static SHUserGame Friend(ulong uid, string nick) { return new SHUserGame { UID = uid, Nick = nick }; }

		public string Output { get { return string.Join("\n", log); } }
		public string Seen() { lock (seen) return string.Join("\n", seen); }

		/// <summary>A host command; returns what it printed.</summary>
		public string Exec(string command) { return Run(() => global::Program.Exec(command)); }

		/// <summary>What the game printed while doing something.</summary>
		public string Run(Action action)
		{
			int n = log.Count;
			action();
			return string.Join("\n", log.Skip(n));
		}

		public void Dispose()
		{
			NoSession();
			Engine.Reset();
			Engine.Output = output;
			Engine.ServerBaseUrl = null;
			Server.Stop();
		}
	}
}
