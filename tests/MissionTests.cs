using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The mission jobs (JOBS.md 9-11) played in the host with --seed 1, from the tools dialog's Start: clicks, and touches
	/// aimed at the enemies' positions that `show` prints, as a player would.
	/// </summary>
	public class MissionTests
	{
		// Lobby, level dialog, weapon dialog, the tools dialog's Start (loads LoadGame, then the level's weather scene).
		static string Start(int level)
		{
			return "step 3\nclick Stage1\nclick SelectLevelDlg(Clone)/Level" + level
				+ "\nclick WeaponDlg(Clone)/Next\nstep 30\nclick ToolsDlg(Clone)/Start\nstep 5";
		}
		// The missile confirmation closed, the intro skipped, the transition over: running.
		const string Play = "click MissileConfirmDlg(Clone)/Close\nstep 30\nclick SkipButton\nstep 70";

		/// <summary>A save (the engine stand-in's PlayerPrefs.txt, "i|s key value") opening level 1-(level+1), gun and tool tutorials done.</summary>
		static string Saved(int level, params string[] prefs)
		{
			string dir = HostRun.NewDataFolder();
			var lines = new List<string> { "i kLevelUnlocked_0_" + level + " 1", "i kGuideWeapon 1", "i kGuideTools 1" };
			lines.AddRange(prefs);
			File.WriteAllLines(Path.Combine(dir, "PlayerPrefs.txt"), lines.Select(l => new Regex(" ").Replace(l, "\t", 2)));
			return dir;
		}

		/// <summary>A value as saved on disk.</summary>
		static string Pref(string dir, string key)
		{
			string line = File.ReadAllLines(Path.Combine(dir, "PlayerPrefs.txt")).FirstOrDefault(l => l.Split('\t')[1] == key);
			return line == null ? null : line.Split('\t')[2];
		}

		static bool Active(string screen, string name)
		{
			return Regex.IsMatch(screen, "(?m)^ *" + Regex.Escape(name) + "( \\[o|$)");
		}

		static string Label(string screen, string name)
		{
			Match m = Regex.Match(screen, "(?m)^ *" + Regex.Escape(name) + "(?: \\(inactive\\))? \"([^\"]*)\"");
			return m.Success ? m.Groups[1].Value : null;
		}

		static float Fill(string screen, string name)
		{
			Match m = Regex.Match(screen, "(?m)^ *" + name + " .*?(?:fill=([\\d.]+)|$)");
			return m.Groups[1].Success ? float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) : 1f;
		}

		/// <summary>
		/// A player who reads the screen (`show`) each frame, aims the left touch at the enemy the turret reaches soonest,
		/// leading it by the bullets' flight (240/s), and holds the right touch to fire. 1 px of drag turns 0.3 degree; +dy raises.
		/// </summary>
		sealed class Gunner
		{
			readonly HostSession h;
			public double yaw, pitch;
			List<double[]> last = new List<double[]>();
			public string Screen = "";
			public readonly List<string> Hints = new List<string>();

			public Gunner(HostSession h) { this.h = h; }

			/// <summary>Commands, one frame, then the screen; the guide pop-ups shown are noted when they change.</summary>
			public string Frame(string cmds = "")
			{
				Screen = h.Send(cmds + "step 1\nshow");
				string hint = string.Join(" | ", Regex.Matches(Screen, "(?m)^ *(Guide\\w+)\\n.*\\n *Content \"([^\"]*)\"")
					.Select(m => m.Groups[1].Value + ": " + m.Groups[2].Value));
				if (hint != "" && (Hints.Count == 0 || Hints[Hints.Count - 1] != hint)) Hints.Add(hint);
				return Screen;
			}

			public void Aim(bool fire = true)
			{
				var es = Regex.Matches(Screen, @"pos=\(([-\d.]+),([-\d.]+),([-\d.]+)\)")
					.Select(m => Enumerable.Range(1, 3).Select(i => double.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray()).ToList();
				double best = double.MaxValue, ty = 0, tp = 0;
				foreach (double[] p in es)
				{
					double[] q = last.OrderBy(o => D2(o, p)).FirstOrDefault();
					double t = Math.Sqrt(D2(p, new double[3])) / 240;
					double[] l = p.Select((c, i) => c + (q != null && D2(q, p) < 100 ? (c - q[i]) * 30 * t : 0)).ToArray();
					double y = Deg(Math.Atan2(l[0], l[2])), pt = Math.Clamp(-Deg(Math.Atan2(l[1], Math.Sqrt(l[0] * l[0] + l[2] * l[2]))), -60, 8.5);
					double cost = Math.Abs(Wrap(y - yaw)) + Math.Abs(pt - pitch);
					if (cost < best) { best = cost; ty = y; tp = pt; }
				}
				string cmds = "";
				if (es.Count > 0)
				{
					double d = Wrap(ty - yaw);
					cmds = string.Format(CultureInfo.InvariantCulture, "touch 1 moved 200 200 {0:0.00} {1:0.00}\n", d / 0.3, (pitch - tp) / 0.3);
					yaw += d; pitch = tp;
				}
				last = es;
				Frame(cmds + (fire ? "touch 2 stationary 700 150\n" : ""));
			}

			/// <summary>Aims (and fires) each frame, or only lets frames pass, until the screen shows name.</summary>
			public void Until(string name, bool aim = true, bool fire = true, int max = 3000) { Until(s => Active(s, name), aim, fire, max); }

			public void Until(Func<string, bool> done, bool aim = true, bool fire = true, int max = 3000)
			{
				for (int n = 0; !done(Screen); n++)
				{
					Assert.True(n < max, "not reached after " + string.Join("\n", Hints) + "\n" + Screen);
					if (aim) Aim(fire); else Frame();
				}
			}

			static double D2(double[] a, double[] b) { return a.Zip(b, (x, y) => (x - y) * (x - y)).Sum(); }
			static double Deg(double r) { return r * 180 / Math.PI; }
			static double Wrap(double a) { return ((a + 180) % 360 + 360) % 360 - 180; }
		}

		[Fact]
		public void Job9_WonMissionUnlocksPaysAndOffersNext()
		{
			string dir = Saved(1);
			using (var h = new HostSession(dir, "--seed 1"))
			{
				Assert.Contains("[scene] Weather1", h.Send(Start(1)));
				h.Send(Play);
				var g = new Gunner(h);
				g.Frame("touch 1 began 200 200\ntouch 2 began 700 150\n");
				g.Until("BalanceDlg(Clone)");
				Assert.Equal("4/4", Label(g.Screen, "KilledLabel"));
				Assert.Matches("Kills \"\\d\"\n *Time \\(inactive\\)[^\n]*\n *Score \\(inactive\\)[^\n]*\n *Money \\(inactive\\)", h.Send("step 1\nshow BalanceDlg(Clone)"));
				Assert.Equal("1", Pref(dir, "kLevelUnlocked_0_2"));
				Assert.Equal("1", Pref(dir, "kLevelPassed_0_1"));
				Assert.Equal("1030", Pref(dir, "kCoins"));
				string counted = h.Send("step 300\nshow BalanceDlg(Clone)");
				Assert.Contains("Title sprite=icon_a\n", counted);
				Assert.Equal("30", Label(counted, "Money"));
				Assert.Contains("Next [on]\n    Retry [on]", h.Send("click BalanceDlg(Clone)/Retry\nshow Anchor"));
				h.Send("click RetryNextDlg(Clone)/Next\nstep 10\nclick WeaponDlg(Clone)/Next\nstep 30\nclick ToolsDlg(Clone)/Start\nstep 5");
				Assert.Equal("Mission 1-3", Label(h.Send("show MissionTitle"), "MissionTitle"));
			}
		}

		[Fact]
		public void Job9_LostMissionRevivesOnceForGemsThenPaysScore()
		{
			string dir = Saved(1, "s kGolds 20");
			using (var h = new HostSession(dir, "--seed 1"))
			{
				h.Send(Start(1) + "\n" + Play);
				var g = new Gunner(h);
				g.Frame("touch 1 began 200 200\ntouch 2 began 700 150\n");
				g.Until(s => Label(s, "KilledLabel") == "1/4");
				g.Frame("touch 1 ended 200 200\ntouch 2 ended 700 150\n");
				// Time out (60 s): the revive dialog, 8 gems; OK takes them, mends the ship and gives the full time again.
				string revive = h.Send("step 1800\nshow Anchor\nshow LifeFg\nshow TimeLabel");
				Assert.Contains("ReviveDlg(Clone)\n    Count \"x8\"", revive);
				Assert.True(Fill(revive, "LifeFg") < 1f);
				Assert.Equal("00:00", Label(revive, "TimeLabel"));
				Assert.Equal("20", Pref(dir, "kGolds"));
				string back = h.Send("click ReviveDlg(Clone)/OK\nshow Anchor\nshow LifeFg\nshow TimeLabel");
				Assert.False(Active(back, "ReviveDlg(Clone)"));
				Assert.Equal(1f, Fill(back, "LifeFg"));
				Assert.Equal("00:59", Label(back, "TimeLabel"));
				Assert.Equal("12", Pref(dir, "kGolds"));
				// The second time out goes on to losing and the balance, no second offer.
				string lost = h.Send("step 1900\nshow Anchor");
				Assert.Matches("Anchor\n  BalanceDlg\\(Clone\\)\n    Title sprite=icon_a_1\n", lost);
				string counted = h.Send("step 300\nshow BalanceDlg(Clone)");
				Assert.Equal(new[] { "1", "1:00", "150", "10" }, new[] { "Kills", "Time", "Score", "Money" }.Select(n => Label(counted, n)));
				Assert.Equal("1010", Pref(dir, "kCoins"));	// score 150: ceil(150 / 80) = 2, rounded up to 10
				Assert.Equal("12", Pref(dir, "kGolds"));
			}
		}

		[Fact]
		public void Job10_PauseByButtonOrBackKey_ContinueRestartQuit()
		{
			using (var h = new HostSession(Saved(1), "--seed 1"))
			{
				h.Send(Start(1) + "\n" + Play);
				string paused = h.Send("click PauseButton\nshow Anchor\nshow TimeLabel\nstep 60\nshow TimeLabel");
				Assert.Contains("Anchor\n  PauseDlg(Clone)\n    Continue [on]\n    Restart [on]\n    Quit [on]\n", paused);
				string[] t = Regex.Matches(paused, "TimeLabel \"(.*)\"").Select(m => m.Groups[1].Value).ToArray();
				Assert.Equal(t[0], t[1]);	// the mission clock stands while paused
				string going = h.Send("click PauseDlg(Clone)/Continue\nshow Anchor\nstep 60\nshow TimeLabel");
				Assert.Contains("Anchor\n>", going);
				Assert.Equal(TimeSpan.Parse("0:" + t[0]) - TimeSpan.FromSeconds(2), TimeSpan.Parse("0:" + Label(going, "TimeLabel")));
				Assert.Contains("Anchor\n  PauseDlg(Clone)\n", h.Send("key Escape\nstep 1\nshow Anchor"));
				string restart = h.Send("click PauseDlg(Clone)/Restart\nstep 5\nshow Anchor");
				Assert.Matches("\\[scene\\] LoadGame\n(.*\n)*\\[scene\\] Weather1\n(.*\n)*Anchor\n  MissileConfirmDlg\\(Clone\\)", restart);
				string quit = h.Send(Play + "\nclick PauseButton\nclick PauseDlg(Clone)/Quit\nstep 3");
				Assert.Matches("\\[scene\\] LoadLobby\n(.*\n)*\\[scene\\] Stage\n", quit);
			}
		}


		/// <summary>The tutorial (level 0) from a first run, each hint answered by what it asks: what the screen showed.</summary>
		sealed class TutorialRun
		{
			public List<string> Hints;
			public string Paused, Cooling, End, Dir;
		}

		static readonly Lazy<TutorialRun> Tutorial = new Lazy<TutorialRun>(() =>
		{
			var run = new TutorialRun { Dir = HostRun.NewDataFolder() };
			using (var h = new HostSession(run.Dir, "--seed 1"))
			{
				var g = new Gunner(h);
				h.Send("step 3\nload LoadGame\nstep 3\nclick MissileConfirmDlg(Clone)/Close\nstep 209");
				g.Frame();
				g.Frame("touch 0 began 100 500\n");	// "our mission": a touch starts the transition
				g.Until("GuideRadar", false);
				g.Frame("touch 0 began 100 500\n");	// 100 radar: a touch
				g.Frame();
				g.Frame("touch 1 began 200 200\n");	// 200 left pad: a touch there, then aim at the enemy (250)
				g.Until("GuideRight", fire: false);
				g.Frame("touch 0 began 100 500\n");	// 300 right pad: a touch, then fire until a kill (350)
				g.Frame("touch 2 began 700 150\n");
				g.Until("GuideRepair");
				// Paused (back key) in a hint and continued: still guiding, so the held fire touch does not fire.
				run.Paused = h.Send("key Escape\nstep 1\nshow Anchor\nclick PauseDlg(Clone)/Continue\ntouch 2 stationary 700 150\nstep 1");
				h.Send("click RepairButton");			// 400 repair, then aim again (450)
				g.Until("GuideMissile", fire: false);
				g.Frame("touch 2 ended 700 150\n");
				h.Send("click MissileButton");			// 500 missile; 600 reload hint until a touch after the second kill
				for (int i = 0; i < 90; i++) g.Frame();
				g.Frame("touch 0 began 100 500\n");
				g.Until("GuideRadar", false, max: 400);	// 700 triangle: a touch, then aim at it (750)
				g.Frame("touch 0 began 100 500\n");
				g.Until("GuideChange", fire: false);
				h.Send("click ChangeButton\nstep 30");	// 800 change gun, 900 a long shot
				g.Frame("touch 2 began 700 150\n");
				g.Until("GuideCoolDown");
				g.Frame("touch 2 ended 700 150\n");	// 1000 heat: a touch lifted, then 1100, 1200 running
				g.Frame("touch 3 began 300 300\n");
				g.Frame("touch 3 ended 300 300\n");
				g.Frame();
				// The long gun, turned 90 degrees away and cooled, fires one shot (heat 25) and cools for a second.
				run.Cooling = h.Send("touch 1 began 200 200\ntouch 1 moved 200 200 300 0\ntouch 1 ended 200 200\nstep 150\nshow CoolFg\n"
					+ "touch 2 began 700 150\nstep 1\nshow CoolFg\nstep 30\nshow CoolFg");
				g.yaw += 90;
				g.Frame("touch 1 began 200 200\ntouch 2 began 700 150\n");
				g.Until("BalanceDlg(Clone)");
				run.End = h.Send("step 200\nshow BalanceDlg(Clone)");
				run.Hints = g.Hints;
			}
			return run;
		});

		[Fact]
		public void Job11_TutorialHintsInOrderEachAdvancedByItsAction()
		{
			TutorialRun run = Tutorial.Value;
			string[] expected = {
				"GuideMission: This is our mission.", "GuideRadar: Your warship equips with radar", "GuideLeft: Use touchpad in the lower-left",
				"GuideRight: Use touchpad in the lower-right", "GuideRepair: Tap the toolkit", "GuideLeft: Use touchpad in the lower-left",
				"GuideMissile: Let’s try our missile", "GuideMissile: Needs time to reload", "GuideRadar: The main target",
				"GuideLeft: Use touchpad in the lower-left", "GuideChange: When attacking long-distance target", "GuideCoolDown: Heats generated" };
			Assert.Equal(expected.Length, run.Hints.Count);
			for (int i = 0; i < expected.Length; i++) Assert.StartsWith(expected[i], run.Hints[i]);
			Assert.Contains("Anchor\n  PauseDlg(Clone)", run.Paused);
			Assert.DoesNotContain("gunSound", run.Paused);
			// 1200: the mission runs on to its win; level 1-2 opens, the tutorial pays nothing.
			Assert.Contains("Title sprite=icon_a\n", run.End);
			Assert.Equal("0", Label(run.End, "Money"));
			Assert.Equal("1", Pref(run.Dir, "kLevelUnlocked_0_1"));
		}

		/// <summary>GAPS.md: the tutorial long gun took its cooling from entry 1 (15/s) of gun_100, the other stats from entry 0 (12/s).</summary>
		[Fact]
		public void Slip_TutorialLongGunCoolsAtEntry0()
		{
			string[] fills = Regex.Matches(Tutorial.Value.Cooling, "CoolFg .*fill=(.*)").Select(m => m.Groups[1].Value).ToArray();
			Assert.Equal(new[] { "0.25", "0.13" }, fills.Skip(1));	// one shot heats 25, a second cools 12
		}

		/// <summary>GAPS.md: the rain sound was only switched on if the mission was already running at GameManager.Start, which it never is.
		/// The intro's typing sound played with the sound switched off.</summary>
		[Fact]
		public void Slip_RainSoundsInTheRainyWeather_TypingFollowsTheSetting()
		{
			string output = HostRun.Run(Saved(4), Start(4) + "\n" + Play + "\nshow GameManager", "--seed 1");
			Assert.Contains("[scene] Weather4", output);
			Assert.Contains("RainSound audio=RainSound on", output);
			Assert.Contains("[sound] TypeSound", output);
			string silent = HostRun.Run(Saved(4, "i kSoundOn 0"), Start(4) + "\nclick MissileConfirmDlg(Clone)/Close\nstep 30\nshow GameManager", "--seed 1");
			Assert.Contains("RainSound audio=RainSound off", silent);
			Assert.DoesNotContain("[sound] TypeSound", silent);
		}

		/// <summary>A Target level counts only its target toward the goal (other kills score); a repeated clear pays 10 a level id.</summary>
		[Fact]
		public void Rules_TargetLevelCountsOnlyItsTarget_RepeatClearPaysLess()
		{
			string dir = Saved(2, "i kLevelPassed_0_2 1");
			using (var h = new HostSession(dir, "--seed 1"))
			{
				h.Send(Start(2) + "\n" + Play);
				var g = new Gunner(h);
				g.Frame("touch 1 began 200 200\ntouch 2 began 700 150\n");
				g.Until("BalanceDlg(Clone)");
				Assert.Equal("1/1", Label(g.Screen, "KilledLabel"));
				string counted = h.Send("step 300\nshow BalanceDlg(Clone)");
				Assert.True(int.Parse(Label(counted, "Kills")) > 1, counted);
				Assert.Equal("20", Label(counted, "Money"));
				Assert.Equal("1020", Pref(dir, "kCoins"));
			}
		}

		/// <summary>Held fire heats the short gun; past 100 it stops (the cooling sound) until cooled to 70; a gun change starts the other gun cold.</summary>
		[Fact]
		public void Rules_OverheatStopsFireUntilCooled_ChangeGunStartsCold()
		{
			using (var h = new HostSession(Saved(1), "--seed 1"))
			{
				h.Send(Start(1) + "\n" + Play + "\ntouch 2 began 700 150");
				var frames = new List<string>();
				for (int i = 0; i < 400; i++) frames.Add(h.Send("touch 2 stationary 700 150\nstep 1\nshow CoolFg"));
				int hot = frames.FindIndex(f => f.Contains("needCoolSound"));
				Assert.True(hot > 0 && Fill(frames[hot], "CoolFg") > 0.85f);
				int again = frames.FindIndex(hot, f => f.Contains("gunSound_0_1_2"));
				Assert.True(again - hot > 8 && Fill(frames[again - 1], "CoolFg") <= 0.7f, "fired again at " + (again - hot));
				// Change to the long gun (cold: one shot, 25), fire, change back: the hot short gun starts cold too (one shot, 8).
				string[] change = h.Send("touch 2 ended 700 150\nclick ChangeButton\nstep 30\nshow CoolGun\ntouch 2 began 700 150\nstep 1\nshow CoolFg\n"
					+ "touch 2 ended 700 150\nclick ChangeButton\nstep 30\ntouch 2 began 700 150\nstep 1\nshow CoolFg").Split("> click ChangeButton");
				Assert.Contains("CoolGun sprite=frame_14_g2", change[1]);
				Assert.Contains("[sound] gunSound_100", change[1]);
				Assert.Equal(0.25f, Fill(change[1], "CoolFg"));
				Assert.Contains("[sound] gunSound_0_1_2", change[2]);
				Assert.Equal(0.08f, Fill(change[2], "CoolFg"));
			}
		}

		/// <summary>
		/// Missiles: one launch spends one stored missile (saved), fires as many as the slot level gives, locks the button for the
		/// cooldown level's time; none left, nothing flies. Repair kits: a mission takes at most its slots; each heals (half, up to full), saved.
		/// </summary>
		[Fact]
		public void Rules_MissileCountSlotsCooldown_RepairKits()
		{
			string dir = Saved(1, "s kUserGame {\"LEVEL_MISSILE_CD\":3,\"LEVEL_MISSILE_SLOTS\":2,\"MISSILES\":1,\"LEVEL_REPAIR_SLOTS\":1,\"REPAIRS\":3}");
			using (var h = new HostSession(dir, "--seed 1"))
			{
				h.Send(Start(1) + "\n" + Play);
				string launch = h.Send("step 100\nshow RepairNumber\nclick MissileButton\nshow");
				Assert.Equal("2", Label(launch, "RepairNumber"));	// 3 stored, slot level 1 takes 2
				Assert.Equal(3, Regex.Matches(launch, "PlayerMissile\\(Clone\\)").Count);
				Assert.Matches("MissileButton \\[off\\]\n.*\n *MissileNumber \"0\"", launch);
				Assert.Contains("\"MISSILES\":0", Pref(dir, "kUserGame"));
				string later = h.Send("step 440\nshow MissileButton\nstep 20\nshow MissileButton\nclick MissileButton\nshow");
				Assert.Matches("MissileButton \\[off\\](.*\n)*MissileButton \\[on\\]", later);	// 15 s at cooldown level 3
				Assert.DoesNotContain("PlayerMissile", later);
				Assert.DoesNotContain("missileSound", later);
				string repair = h.Send("show LifeFg\nclick RepairButton\nshow LifeFg");
				Assert.True(Fill(repair, "LifeFg") < 1f && Fill(repair.Substring(repair.LastIndexOf("LifeFg")), "LifeFg") == 1f, repair);
				Assert.Contains("\"REPAIRS\":2", Pref(dir, "kUserGame"));
				Assert.Equal("0", Label(h.Send("click RepairButton\nclick RepairButton\nshow RepairButton"), "RepairNumber"));
				Assert.Contains("\"REPAIRS\":1", Pref(dir, "kUserGame"));
			}
		}
	}

	/// <summary>Job 9's aiming in process, where the turret's angles can be read.</summary>
	[Collection("engine")]
	public class MissionEngineTests
	{
		/// <summary>The same physical drag moves twice the pixels on a 1920x1280 screen: it turns the turret and tilts the
		/// barrels as far as on 960x640, where 1 px is 0.3 degree.</summary>
		[Fact]
		public void SameDragTurnsAsFarOnAScreenOfMorePixels()
		{
			using (var game = new InProcess()) {
				try {
					UnityEngine.Engine.ScreenWidth = 1920; UnityEngine.Engine.ScreenHeight = 1280;
					SHDataShare.Instance.levelIndex = 1;
					foreach (string c in ("load LoadGame\nstep 5\nclick MissileConfirmDlg(Clone)/Close\nstep 30\nclick SkipButton\nstep 70\n"
						+ "touch 1 began 400 400\nstep").Split('\n')) game.Exec(c);
					UnityEngine.Transform turret = UnityEngine.GameObject.Find("TurretShort").transform, barrels = turret.Find("BarrelsShort");
					float yaw = turret.localEulerAngles.y, pitch = barrels.localEulerAngles.x;
					game.Exec("touch 1 moved 400 400 20 -20");
					game.Exec("step");
					Assert.Equal(3f, turret.localEulerAngles.y - yaw, 3);
					Assert.Equal(3f, barrels.localEulerAngles.x - pitch, 3);
				}
				finally {
					UnityEngine.Engine.ScreenWidth = 960; UnityEngine.Engine.ScreenHeight = 640;
					SHDataShare.Instance.levelIndex = 0;
				}
			}
		}
	}
}
