using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using com.cocos2d.fendetec.template;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The lobby jobs (JOBS.md 1-8, 21) played in the host by clicks, touches and frames, as a player would.
	/// </summary>
	public class LobbyTests
	{
		const string Anchor = "/UI Root (2D)/Camera/Anchor";
		const string Lobby = "step 3\n";
		// First weapon dialog, tutorial played through: hint dismissed by a touch, short gun, long gun, its cooling, Next.
		const string WeaponTutorial = Lobby + "click Stage1\nstep\nclick Level0\nstep\ntouch 0 began 100 100\nstep\n"
			+ "click Short/Pages/Gun0/Equip\nclick Long/Pages/Gun100/Equip\nclick Gun100/Cooling/Upgrade\n"
			+ "click WeaponDlgGuide(Clone)/Next\nstep 30\n";
		// The normal weapon dialog of level 1-1 (the weapon tutorial done in an earlier run), then its tools dialog.
		const string WeaponDialog = Lobby + "click Stage1\nstep\nclick Level0\nstep\n";
		const string ToolsDialog = WeaponDialog + "click WeaponDlg(Clone)/Next\nstep 30\n";

		/// <summary>A data folder holding a save from an earlier run: lines "i|s key value" of the engine stand-in's PlayerPrefs.txt.</summary>
		static string Saved(params string[] prefs)
		{
			string dir = HostRun.NewDataFolder();
			File.WriteAllLines(Path.Combine(dir, "PlayerPrefs.txt"), Array.ConvertAll(prefs, p => p.Replace(' ', '\t')));
			return dir;
		}

		/// <summary>What the host printed after the n-th (from 0) echo of cmd, up to the next command.</summary>
		static string After(string output, string cmd, int n = 0)
		{
			int at = -1;
			for (int i = 0; i <= n; i++) {
				at = output.IndexOf("> " + cmd + "\n", at + 1, StringComparison.Ordinal);
				Assert.True(at >= 0, "no echo of '" + cmd + "' in:\n" + output);
			}
			int start = at + cmd.Length + 3, end = output.IndexOf("\n> ", start - 1, StringComparison.Ordinal);
			return end < 0 ? output.Substring(start) : output.Substring(start, end - start + 1);
		}

		static void Locked(string part, string button, bool locked)
		{
			Assert.Matches(button + @" \[on\]\n\s*Lock" + (locked ? " sprite=icon_lock\n" : "\n"), part);
		}

		[Fact]
		public void Job1_StartShowsDefaultsThenWhatTheLastRunSaved()
		{
			string dir = HostRun.NewDataFolder();
			string first = HostRun.Run(dir, Lobby + "show Panel\nclick Stage1\nstep\nclick Level0\nstep\ntouch 0 began 100 100\nstep\n"
				+ "click Short/Pages/Gun0/Equip\nstep\nshow Panel\n");
			string second = HostRun.Run(dir, Lobby + "show Panel\n");
			Assert.Contains("[scene] Stage", first);
			string fresh = After(first, "show Panel"), bought = After(first, "show Panel", 1), next = After(second, "show Panel");
			Assert.Contains("Coins \"1,000\"\n", fresh);
			Assert.Contains("Golds \"8\"\n", fresh);
			Assert.Contains("Missiles \"3\"\n", fresh);
			Locked(fresh, "Stage1", false);
			foreach (string s in new[] { "Stage2", "Stage3", "Stage4" }) Locked(fresh, s, true);
			Assert.Contains("Coins \"800\"\n", bought);
			Assert.Contains("Coins \"800\"\n", next);
			Assert.Contains("Golds \"8\"\n", next);
			Locked(next, "Stage1", false);
			Locked(next, "Stage2", true);
		}

		[Fact]
		public void Job21_DialogsQueueOneAtATimeAndASceneLoadClearsTheQueue()
		{
			string o = HostRun.Run(HostRun.NewDataFolder(), Lobby + "click Stage2\nclick Stage1\nclick Level1\nshow " + Anchor + "\n"
				+ "click MessageBox(Clone)/Yes\nshow " + Anchor + "\nclick Stage2\nload LoadLobby\nstep 3\nclick Stage2\nshow " + Anchor + "\n");
			string two = After(o, "show " + Anchor), next = After(o, "show " + Anchor, 1), reloaded = After(o, "show " + Anchor, 2);
			Assert.Single(Regex.Matches(two, "MessageBox\\(Clone\\)"));
			Assert.Contains("former task", two);
			Assert.DoesNotContain("former level", two);
			Assert.Single(Regex.Matches(next, "MessageBox\\(Clone\\)"));
			Assert.Contains("Message \"Please complete the former level first.\"", next);
			Assert.Contains("[scene] Stage", After(o, "step 3", 1));
			// Two boxes were waiting at the load; a cleared queue shows the new one at once.
			Assert.Single(Regex.Matches(reloaded, "MessageBox\\(Clone\\)"));
			Assert.Contains("Message \"Please complete the former task first.\"", reloaded);
		}

		[Fact]
		public void Job2_LockedStageOrLevelAsksForTheFormerOneAndAnOpenLevelRecommendsItsGun()
		{
			// Progress from earlier runs: the weapon tutorial is done and stage 2 is open.
			string dir = Saved("i kGuideWeapon 1", "i kLevelUnlocked_1_0 1");
			string o = HostRun.Run(dir, Lobby + "show Panel\nclick Stage3\nshow MessageBox(Clone)/Message\nclick MessageBox(Clone)/Yes\n"
				+ "click Stage2\nstep\nshow SelectLevelDlg(Clone)\nclick Level1\nshow MessageBox(Clone)/Message\nclick Level0\nstep\nshow Short/Pages\n");
			string panel = After(o, "show Panel");
			Locked(panel, "Stage2", false);
			Locked(panel, "Stage3", true);
			Assert.Contains("\"Please complete the former task first.\"", After(o, "show MessageBox(Clone)/Message"));
			string levels = After(o, "show SelectLevelDlg(Clone)");
			Assert.Matches("Level0 \\[on\\]\n\\s*Lock\n\\s*Label \"2-1\"", levels);
			Assert.Matches("Level1 \\[on\\]\n\\s*Lock sprite=icon_lock\n\\s*Label \"2-2\"", levels);
			Assert.Contains("\"Please complete the former level first.\"", After(o, "show MessageBox(Clone)/Message", 1));
			// Level 2-1 recommends gun 1 at stat levels 1: its mark, blink and three highlights; no other gun's.
			string pages = After(o, "show Short/Pages");
			Assert.Matches("Gun1\n\\s*AD sprite=icon_ad\n", pages);
			Assert.Contains("Blink sprite=frame_blink", pages);
			Assert.Equal(3, Regex.Matches(pages, "Highlight value=0.34\n").Count);
			Assert.Equal(3, Regex.Matches(pages.Substring(pages.IndexOf("Gun1"), pages.IndexOf("Gun2") - pages.IndexOf("Gun1")), "Highlight").Count);
			Assert.Single(Regex.Matches(pages, "icon_ad"));
		}

		[Fact]
		public void Job3_GunsBuyEquipUpgradeTipShopOfferAndNext()
		{
			string dir = Saved("i kGuideWeapon 1", "s kCoins 2000");
			string o = HostRun.Run(dir, WeaponDialog + "click Short/Pages/Gun0/Equip\nclick Short/Pages/Gun1/Equip\nshow Short/Pages/Gun0\n"
				+ "click Short/Pages/Gun0/Equip\nshow Short/Pages/Gun1\nclick Gun0/Force/Upgrade\nshow Gun0/Force\nshow Panel\n"
				+ "click WeaponDlg(Clone)/Question1\nshow WeaponDlg(Clone)/Tip\nclick Gun2/Equip\nshow MessageBox(Clone)/Message\n"
				+ "click MessageBox(Clone)/Yes\nstep\nshow " + Anchor + "/ShopDlg(Clone)/Close\nclick ShopDlg(Clone)/Close\n"
				+ "click WeaponDlg(Clone)/Next\nstep 30\nshow " + Anchor + "/ToolsDlg(Clone)/Start\nprefs\n");
			// Buying gun 1 equips it; gun 0 (bought before) gets its Equip button back.
			string gun0 = After(o, "show Short/Pages/Gun0");
			Assert.Contains("Equipped (inactive)", gun0);
			Assert.Contains("Equip sprite=button_09 [on]", gun0);
			// Equipping gun 0 again (no cost) refreshes gun 1 the same way.
			string gun1 = After(o, "show Short/Pages/Gun1");
			Assert.Contains("Equipped (inactive)", gun1);
			Assert.Matches("\n\\s*Cost\n", gun1);
			Assert.Contains("Equip sprite=button_09 [on]", gun1);
			string force = After(o, "show Gun0/Force");
			Assert.Contains("Cost \"200\"", force);
			Assert.Contains("Bar value=0.34", force);
			Assert.Contains("Coins \"200\"", After(o, "show Panel"));
			Assert.Contains("Label \"The higher the level, the more bullets you shoot.\"", After(o, "show WeaponDlg(Clone)/Tip"));
			Assert.Contains("\"You don't have enough cash Do you want to buy some?\"", After(o, "show MessageBox(Clone)/Message"));
			Assert.Contains("Close [on]", After(o, "show " + Anchor + "/ShopDlg(Clone)/Close"));
			Assert.Contains("Start [on]", After(o, "show " + Anchor + "/ToolsDlg(Clone)/Start"));
			string prefs = After(o, "prefs");
			foreach (string line in new[] { "kCoins = 200", "kGunOwned_0 = 1", "kGunOwned_1 = 1", "prefs_shortGunID = 0" }) Assert.Contains(line + "\n", prefs);
			Assert.Contains("\"attackLevel\":1", File.ReadAllText(Path.Combine(dir, "gun_0.txt")));
			// The next run reads the gun file back.
			string again = After(HostRun.Run(dir, WeaponDialog + "show Gun0/Force\n"), "show Gun0/Force");
			Assert.Contains("Cost \"200\"", again);
			Assert.Contains("Bar value=0.34", again);
		}

		[Fact]
		public void Job4_WeaponTutorialGoesStepByStepToTheToolsDialog()
		{
			string dir = HostRun.NewDataFolder();
			const string Hints = "show WeaponDlgGuide(Clone)\n";
			string o = HostRun.Run(dir, Lobby + "click Stage1\nstep\nclick Level0\nstep\n" + Hints + "touch 0 began 100 100\nstep\n" + Hints
				+ "click Short/Pages/Gun0/Equip\nclick Gun0/Cooling/Upgrade\n" + Hints + "click Long/Pages/Gun100/Equip\n" + Hints + "click Gun100/Cooling/Upgrade\n" + Hints
				+ "click WeaponDlgGuide(Clone)/Next\nstep 30\nshow " + Anchor + "\nprefs\n");
			string[] steps = { "Recommented", "BuyShortGun", "BuyLongGun", "UpgradeCD", "GoNext" };
			for (int i = 0; i < steps.Length; i++) {
				string part = After(o, Hints.TrimEnd(), i);
				// Only the hint of this step is shown.
				Assert.Contains("Guide" + steps[i] + " \"" + steps[i] + "\"\n", part);
				Assert.Equal(steps.Length - 1, Regex.Matches(part, "Guide\\w+ \\(inactive\\)").Count);
			}
			string anchor = After(o, "show " + Anchor);
			Assert.Contains("ToolsDlgGuide(Clone)", anchor);
			Assert.Contains("Coins \"350\"", anchor);
			string prefs = After(o, "prefs");
			foreach (string line in new[] { "kGuideWeapon = 1", "kGunOwned_0 = 1", "kGunOwned_100 = 1", "prefs_longGunID = 100", "prefs_shortGunID = 0" })
				Assert.Contains(line + "\n", prefs);
			Assert.Contains("\"coolSpeedLevel\":1", File.ReadAllText(Path.Combine(dir, "gun_100.txt")));
		}

		[Fact]
		public void Job5_ToolsBuyAndUpgradeThenStartLoadsTheMission()
		{
			string o = HostRun.Run(Saved("i kGuideWeapon 1", "s kCoins 2000"), ToolsDialog + "click Repair/Buy\nclick Repair/Upgrade\n"
				+ "click Armor/Upgrade\nclick Missile/UpgradeCd\nclick Missile/UpgradeSlots\nstep\nshow ToolsDlg(Clone)\nshow Panel\nprefs\n"
				+ "click ToolsDlg(Clone)/Start\n");
			// 2000 - 50 (kit) - 300 (repair slot) - 400 (missile cooldown) - 500 (missile slot) = 750 coins; 8 - 3 = 5 gems.
			string tools = After(o, "show ToolsDlg(Clone)");
			foreach (string s in new[] { "Quantity \"1\"", "Cost \"600\"\n\\s*Bar value=0.34\n\\s*Upgrade \\[on\\]",
				"Cost \"5\"\n\\s*Bar value=0.34\n\\s*Upgrade \\[on\\]", "CdCost \"800\"\n\\s*CdBar value=0.34\n\\s*UpgradeCd \\[off\\]",
				"SlotsCost \"1,000\"\n\\s*SlotsBar value=0.34\n\\s*UpgradeSlots \\[off\\]" })
				Assert.Matches(s, tools);
			string panel = After(o, "show Panel");
			Assert.Contains("Coins \"750\"", panel);
			Assert.Contains("Golds \"5\"", panel);
			Assert.Contains("\"LEVEL_ARMOR\":1,\"LEVEL_MISSILE_CD\":1,\"LEVEL_MISSILE_SLOTS\":1,\"LEVEL_REPAIR_SLOTS\":1,\"REPAIRS\":1", After(o, "prefs"));
			Assert.Contains("[scene] LoadGame", After(o, "click ToolsDlg(Clone)/Start"));
		}

		[Fact]
		public void Job6_ToolsTutorialBuysARepairKitBeforeStart()
		{
			string o = HostRun.Run(HostRun.NewDataFolder(), WeaponTutorial + "click ToolsDlgGuide(Clone)/Start\nstep\n"
				+ "click Repair/Buy\nstep\nshow ToolsDlgGuide(Clone)\nprefs\nclick ToolsDlgGuide(Clone)/Start\n");
			// Start does nothing before the kit is bought.
			Assert.DoesNotContain("[scene] LoadGame", After(o, "click ToolsDlgGuide(Clone)/Start"));
			string tools = After(o, "show ToolsDlgGuide(Clone)");
			Assert.Contains("Quantity \"1\"", tools);
			Assert.Contains("GuideBuyReapire (inactive)", tools);
			Assert.Contains("GuideStartGame \"StartGame\"", tools);
			Assert.Contains("kCoins = 300\n", After(o, "prefs"));
			Assert.Contains("kGuideTools = 1\n", After(o, "prefs"));
			Assert.Contains("[scene] LoadGame", After(o, "click ToolsDlgGuide(Clone)/Start", 1));
		}

		[Fact]
		public void Job7_ShopBarsConversionSavedAndUnpaidPurchaseChangesNothing()
		{
			string dir = HostRun.NewDataFolder();
			string o = HostRun.Run(dir, Lobby + "click ButtonCoinsPlus\nstep 2\nshow Items\nclick Items/ShopBar(Clone)[4]/Buy\n"
				+ "show MessageBox(Clone)/Message\nclick MessageBox(Clone)/Yes\nstep\nshow Panel\nclick Items/ShopBar(Clone)[0]/Buy\nstep 2\n"
				+ "show MessageBox(Clone)/Title\nshow Panel\n");
			string items = After(o, "show Items");
			Assert.Equal(7, Regex.Matches(items, "ShopBar\\(Clone\\)").Count);
			foreach (string bar in new[] { "Cost \"1.00\"\n\\s*Value \"10\"", "Cost \"5.00\"\n\\s*Value \"50x\\[FF0000\\]120%\\[-\\]=60\"",
				"Cost \"5\"\n\\s*Value \"1,000\"", "Cost \"25\"\n\\s*Value \"5000x\\[FF0000\\]120%\\[-\\]=6000\"" })
				Assert.Matches(bar, items);
			Assert.Contains("\"would you like to convert 5 golds into 1000 cash?\"", After(o, "show MessageBox(Clone)/Message"));
			foreach (string panel in new[] { After(o, "show Panel"), After(o, "show Panel", 1), After(HostRun.Run(dir, Lobby + "show Panel\n"), "show Panel") }) {
				Assert.Contains("Coins \"2,000\"", panel);
				Assert.Contains("Golds \"3\"", panel);
			}
			Assert.Contains("[device] startConsumptionPurchase -> unpaid", o);
			Assert.Contains("Title \"Purchase failed!\"", After(o, "show MessageBox(Clone)/Title"));
		}

		[Fact]
		public void Job8_MusicSoundAndSensitivitySavedAndFollowed()
		{
			string dir = HostRun.NewDataFolder();
			string o = HostRun.Run(dir, Lobby + "click ButtonSetting\nclick SettingDlg(Clone)/Music\nclick SettingDlg(Clone)/Sound\n"
				+ "slider SettingDlg(Clone)/Sensitivity 0.8\nshow /Music\nprefs\n");
			Assert.Contains("audio=LobbyMusic off", After(o, "show /Music"));
			foreach (string line in new[] { "kMusicOn = 0", "kSensitivity = 0.8", "kSoundOn = 0" }) Assert.Contains(line + "\n", After(o, "prefs"));
			// The next run starts silent with the saved sensitivity; music comes back when switched on.
			string next = HostRun.Run(dir, Lobby + "show /Music\nclick ButtonSetting\nstep\nshow SettingDlg(Clone)/Sensitivity\nclick SettingDlg(Clone)/Music\nshow /Music\n");
			Assert.DoesNotContain("[sound]", next.Substring(0, next.IndexOf("> click SettingDlg(Clone)/Music", StringComparison.Ordinal)));
			Assert.Contains("audio=LobbyMusic off", After(next, "show /Music"));
			Assert.Contains("value=0.8", After(next, "show SettingDlg(Clone)/Sensitivity"));
			Assert.Contains("[sound] LobbyMusic", After(next, "click SettingDlg(Clone)/Music"));
			Assert.Contains("audio=LobbyMusic on", After(next, "show /Music", 1));
		}

		// ---- rules the jobs rest on ----

		[Fact]
		public void GemPricedGunsAndTheirStatsSpendGemsNotCoins()
		{
			string o = HostRun.Run(Saved("i kGuideWeapon 1", "s kGolds 100"), WeaponDialog + "click Gun4/Equip\nclick Gun4/Force/Upgrade\n"
				+ "step\nshow Panel\nshow Gun4/Force\nclick Gun104/Equip\nshow MessageBox(Clone)/Message\nprefs\n");
			string panel = After(o, "show Panel");
			Assert.Contains("Coins \"1,000\"", panel);
			Assert.Contains("Golds \"35\"", panel);
			Assert.Contains("Bar value=0.34", After(o, "show Gun4/Force"));
			Assert.Contains("\"You don't have enough golds. Do you want to buy some?\"", After(o, "show MessageBox(Clone)/Message"));
			Assert.Contains("kGunOwned_4 = 1\n", After(o, "prefs"));
			Assert.DoesNotContain("kGunOwned_104", After(o, "prefs"));
		}

		[Fact]
		public void UpgradesStopAtTheLastLevelEvenWithMoneyLeft()
		{
			const string Up3 = "click Gun0/Force/Upgrade\nstep\nclick Gun0/Force/Upgrade\nstep\nclick Gun0/Force/Upgrade\nstep\n";
			string o = HostRun.Run(Saved("i kGuideWeapon 1", "s kCoins 1500", "s kGolds 30"), WeaponDialog + "click Gun0/Equip\n" + Up3
				+ "show Gun0\nclick Gun0/Force/Upgrade\nclick WeaponDlg(Clone)/Next\nstep 30\n"
				+ "click Armor/Upgrade\nstep\nclick Armor/Upgrade\nstep\nclick Armor/Upgrade\nstep\nshow Armor\nshow Panel\n");
			// 1500 - 200 - 100 - 200 - 400 = 600 coins left, more than the repeated last price (400).
			string gun = After(o, "show Gun0");
			Assert.Matches("Force\n\\s*Cost \"400\"\n.*\n\\s*Bar value=0.99\n.*\n\\s*Upgrade \\[off\\]", gun);
			Assert.Matches("Speed\n\\s*Cost \"100\"\n(.*\n){3}\\s*Upgrade \\[on\\]", gun);
			Assert.Contains("click refused: Gun0/Force/Upgrade is disabled", o);
			// 30 - 3 - 5 - 8 = 14 gems left.
			Assert.Matches("Bar value=0.99\n\\s*Upgrade \\[off\\]", After(o, "show Armor"));
			Assert.Contains("Coins \"600\"", After(o, "show Panel"));
			Assert.Contains("Golds \"14\"", After(o, "show Panel"));
		}

		[Fact]
		public void ShopConversionWithoutEnoughGemsChangesNothing()
		{
			string o = HostRun.Run(Saved("s kGolds 4"), Lobby + "click ButtonGoldsPlus\nstep 2\nclick Items/ShopBar(Clone)[4]/Buy\n"
				+ "show MessageBox(Clone)/Message\nclick MessageBox(Clone)/Yes\nstep\nshow Panel\nprefs\n");
			Assert.Contains("\"You don't have enough gold.\"", After(o, "show MessageBox(Clone)/Message"));
			Assert.Contains("Coins \"1,000\"", After(o, "show Panel"));
			Assert.Contains("Golds \"4\"", After(o, "show Panel"));
			Assert.Contains("kCoins = 1000\n", After(o, "prefs"));
		}

		[Fact]
		public void WeaponTutorialIgnoresButtonsOutOfTurn()
		{
			// At the first hint: the long gun before a short one, and Next before the upgrade, do nothing.
			string o = HostRun.Run(HostRun.NewDataFolder(), Lobby + "click Stage1\nstep\nclick Level0\nstep\nclick Long/Pages/Gun100/Equip\n"
				+ "click WeaponDlgGuide(Clone)/Next\nstep 30\nshow " + Anchor + "\nprefs\n");
			string anchor = After(o, "show " + Anchor);
			Assert.DoesNotContain("ToolsDlgGuide", anchor);
			Assert.Contains("Coins \"1,000\"", anchor);
			Assert.Contains("GuideRecommented \"Recommented\"", anchor);
			Assert.DoesNotContain("kGunOwned", After(o, "prefs"));
		}
	}

	/// <summary>Lobby runs in this process, where the test reaches what the host's commands can't: the device's billing
	/// made to answer paid, the page a dialog scrolled to, the pool.</summary>
	[Collection("engine")]
	public class LobbyInProcessTests
	{
		static string Run(Action play)
		{
			var lines = new List<string>();
			Action<string> output = Engine.Output;
			Engine.Output = lines.Add;
			try {
				global::Program.Start(new[] { "--data", HostRun.NewDataFolder() });
				play();
			}
			finally {
				DDJni.AnswerPaidForTests = false;
				global::Program.Stop();
				Engine.Reset();
				Engine.Output = output;
			}
			return string.Join("\n", lines);
		}

		static void Exec(params string[] commands)
		{
			foreach (string c in commands)
				global::Program.Exec(c);
		}

		[Fact]
		public void Job7_PaidGoldItemAddsGemsNotCoins()
		{
			string o = Run(() => {
				DDJni.AnswerPaidForTests = true;
				Exec("step 3", "click ButtonGoldsPlus", "step 2", "click Items/ShopBar(Clone)[0]/Buy", "step 2", "show Panel", "show MessageBox(Clone)/Title");
			});
			Assert.Contains("[device] startConsumptionPurchase -> paid", o);
			Assert.Contains("Golds \"18\"", o);
			Assert.Contains("Coins \"1,000\"", o);
			Assert.Contains("Title \"Congratulations\"", o);
		}

		/// <summary>Level 2-7 recommends short gun 2, on the second page of two guns each.</summary>
		[Fact]
		public void Job2_WeaponDialogOpensOnTheRecommendedGunsPage()
		{
			float x = float.NaN;
			Run(() => {
				PlayerPrefs.SetInt("kGuideWeapon", 1);
				PlayerPrefs.SetInt("kLevelUnlocked_1_0", 1);
				PlayerPrefs.SetInt("kLevelUnlocked_1_6", 1);
				Exec("step 3", "click Stage2", "step 2", "click SelectLevelDlg(Clone)/Level6", "step 2");
				x = global::Program.Find("WeaponDlg(Clone)/Short/Pages").transform.localPosition.x;
			});
			Assert.Equal(-400f, x);
		}

		/// <summary>Job 21: the pool hands back what was put in; a level load (SHMonoBehaviour in the lobby) destroys
		/// what it holds, even an object kept across loads.</summary>
		[Fact]
		public void Job21_PoolReusesAndALevelLoadPurgesIt()
		{
			GameObject cell = null;
			Run(() => {
				Exec("step 3");
				SHInstantiatePool pool = SHInstantiatePool.Instance;
				cell = pool.DequeueGameObject("cell", "Prefabs/UI/MissileCell");
				UnityEngine.Object.DontDestroyOnLoad(cell);
				pool.EnqueueGameObject(cell, "cell");
				Assert.Same(cell, pool.DequeueGameObject("cell", "Prefabs/UI/MissileCell"));
				pool.EnqueueGameObject(cell, "cell");
				Exec("load LoadLobby", "step 2");
				Assert.True(cell == null);
			});
		}
	}
}
