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
			double yaw, pitch;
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

			/// <summary>Aims (and fires) each frame until the screen shows name, at most max frames.</summary>
			public void AimUntil(string name, bool fire = true, int max = 3000)
			{
				for (int n = 0; !Active(Screen, name); n++) { Assert.True(n < max, name + " never shown:\n" + Screen); Aim(fire); }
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
				g.AimUntil("BalanceDlg(Clone)");
				File.WriteAllText("/tmp/screen.txt", g.Screen);
				Assert.Equal("4/4", Label(g.Screen, "KilledLabel"));
				Assert.Matches("Kills \"\\d\"\n *Time \\(inactive\\)[^\n]*\n *Score \\(inactive\\)[^\n]*\n *Money \\(inactive\\)", g.Screen);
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
	}
}
