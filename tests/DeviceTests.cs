using System;
using System.IO;
using System.Linq;
using com.cocos2d.fendetec.template;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Job 14 played in the host.</summary>
	public class DeviceTests
	{
		[Fact]
		public void Job14_BackKeyInTheLobbyAsksTheDeviceAndItsAnswerQuits()
		{
			string o = HostRun.Run(HostRun.NewDataFolder(), "step 5\nkey Escape\nstep 2\nshow\n");
			Assert.Contains("[device] showExitConfirmDlg()\n[device] showExitConfirmDlg -> exit pressed\n[quit]", o);
			Assert.DoesNotContain("> show", o);
		}
	}

	/// <summary>Jobs 15 to 17 in process: they need the device's state, its pushes, or the wrappers' public calls.</summary>
	[Collection("engine")]
	public class DeviceEngineTests
	{
		/// <summary>The banner's state after each showAD call: "banner hidden", "banner visible"...</summary>
		static string Banner(string output)
		{
			return string.Join(",", output.Split('\n').Where(l => l.StartsWith("[device] showAD -> ")).Select(l => l.Substring(19)));
		}

		[Fact]
		public void Job15_BannerAroundDialogsAndLoginCornersInterstitialsAndOfferWall()
		{
			int reward = 0;
			TapjoyRewardReceived got = v => reward += v;
			using (var game = new InProcess()) {
				try {
					Assert.Equal("banner hidden,banner visible", Banner(game.Exec("click ButtonFacebook") + "\n" + game.Exec("step 2")));
					SH.SHUtility.PopMissleMessageDlg(new[] { InProcess.Friend(1, "Ann") }, FBMessageType.ask, null);
					game.Exec("step");
					Assert.False(DDJni.AdVisible);
					Assert.Equal("banner visible", Banner(game.Exec("click MissleMessageDlg(Clone)/Close")));
					PlayerPrefs.SetInt("kNoAD", 1);
					Assert.Equal("", Banner(game.Run(() => SH.SHUtility.PopMissleMessageDlg(new[] { InProcess.Friend(1, "Ann") }, FBMessageType.ask, null))
						+ game.Exec("step") + game.Exec("click MissleMessageDlg(Clone)/Close")));

					foreach (var (move, corner) in new (Action, string)[] { (DDAD.moveAdTopLeft, "topLeft"), (DDAD.moveAdTopRight, "topRight"),
						(DDAD.moveAdBottomRight, "bottomRight"), (DDAD.moveAdBottomLeft, "bottomLeft") }) {
						move();
						Assert.Equal(corner, DDJni.AdCorner);
					}

					DDJni.InterstitialCached = false;
					Assert.False(DDAD.hasCachedInterstitialAD());
					DDAD.cacheInterstitialAD();
					Assert.True(DDAD.hasCachedInterstitialAD());
					DDAD.showInterstitialAD();
					Assert.Contains("[device] showInterstitialAD -> shown", game.Output);
					Assert.False(DDAD.hasCachedInterstitialAD());

					DDJni.OfferWallReward = 25;
					DDAD.tapjoyEvent += got;
					Assert.Contains("[device] showTJ -> offer wall shown", game.Exec("click ButtonGetFree"));
					Assert.Equal(25, reward);
					GameObject.Find("DDAD").SendMessage("giftsFromTJ", "lots");
					Assert.Equal(25, reward);
				}
				finally {
					DDAD.tapjoyEvent -= got;
					DDJni.OfferWallReward = 0;
					DDAD.loadAD();
				}
			}
		}

		[Fact]
		public void Job16_DeviceCallsAnswerAndPushesReachTheGameAndTheServer()
		{
			using (var game = new InProcess()) {
				Assert.Equal(DeviceSettings.Mac, DDAplication.getDeviceMac());
				Assert.Equal(DeviceSettings.AppId, DDAplication.getAppID());
				Assert.Equal(DeviceSettings.AppVersion, DDAplication.getAppVersion());
				Assert.Equal(DeviceSettings.Country, DDAplication.getCountryCode());
				Assert.Equal(DeviceSettings.Language, DDAplication.getLanguageCode());
				DDAplication.setApplicationBadge(3);
				Assert.Equal(3, DDJni.Badge);
				DDAplication.setLocalNotification("Missiles are ready", 3600, 7);
				Assert.Equal("Missiles are ready", DDJni.Notifications[7]);
				DDAplication.cancelLocalNotification(7);
				Assert.False(DDJni.Notifications.ContainsKey(7));
				string picture = Path.Combine(Engine.DataFolder, "shot.png");
				File.WriteAllBytes(picture, new byte[] { 1 });
				DDAplication.savePicToAlbum(picture);
				DDAplication.showMessageBox("Tips", "Hello");
				DDAplication.sendEmail("bob@example.com", "Hi", "Body", picture);
				DDAplication.setSoundPlayback();
				Assert.Contains("[device] savePicToAlbum -> saved", game.Output);
				Assert.Contains("[device] sendEmail(bob@example.com, Hi, Body, " + picture + ")", game.Output);
				Assert.DoesNotContain("has no static method", game.Output);

				Assert.Contains("Message \"Bob sent you a missile\"", game.Exec("push Bob sent you a missile") + game.Exec("step") + game.Exec("show MessageBox(Clone)"));
				Assert.Contains("/user/iospush/create/v1.0 token=push-" + DeviceSettings.DeviceId + "&", game.Seen());
			}
		}

		[Fact]
		public void Job17_SentMessageLogsItsEventAndCountToTheDevice()
		{
			using (var game = new InProcess()) {
				SH.SHUtility.PopMissleMessageDlg(new[] { InProcess.Friend(1, "Ann"), InProcess.Friend(2, "Zed") }, FBMessageType.ask, null);
				game.Exec("step");
				game.Exec("click Items/MissileCell(Clone)[1]");
				string o = game.Exec("click MissleMessageDlg(Clone)/Send");
				Assert.Contains("[device] flurryLogEvent(Message, {\"Count\":1,\"type\":\"Ask\"})", o);
				Assert.DoesNotContain("has no static method", o);
			}
		}
	}
}
