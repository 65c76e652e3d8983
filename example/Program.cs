// Host standing in for the engine's player: command line, scenes and prefabs, frame loop and typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using com.cocos2d.fendetec.template;

/// <summary>
/// Drives the game from text commands. Main passes the command line to Start, feeds each stdin line
/// to Exec until input ends or a quit is requested, then calls Stop. Start reads option/value
/// pairs, starts a GameServer when no URL is given, registers the Lobby, Mission and DebugScene
/// builders and loads LoadLobby. Exec dispatches commands that load scenes, step frames, inject
/// input, click or set UI found by path, and print the object tree; Find and Matches resolve paths
/// over Engine.Roots. All output goes through Engine.Output when it is set.
/// </summary>
public static class Program
{
	/// <summary>
	/// Set only when Start launched the server itself, so Stop shuts down only a server this class
	/// started.
	/// </summary>
	static GameServer.Server server;
	/// <summary>The device's push token comes once, in the first frame that has the receivers.</summary>
	public static bool TokenDue;
	/// <summary>
	/// The invariant culture makes numbers like "1.5" parse the same on any machine.
	/// </summary>
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	public static int Main(string[] args)
	{
		Start(args);
		string line;
		// The loop ends at end of input or when Exec returns false.
		while ((line = Console.ReadLine()) != null && Exec(line)) { }
		Stop();
		return 0;
	}

	/// <summary>
	/// Uses Engine.Output when it is non-null, otherwise the console.
	/// </summary>
	static void Out(string s) { (Engine.Output ?? Console.WriteLine)(s); }

	/// <summary>Applies the command line, starts the game server stand-in (unless --server), registers scenes and prefabs, loads LoadLobby.</summary>
	public static void Start(string[] args)
	{
		string serverUrl = null;
		// Options come in pairs, so a trailing option with no value is ignored.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			string v = args[i + 1];
			switch (args[i])
			{
				case "--data": Engine.DataFolder = v; break;
				case "--server": serverUrl = v; break;
				case "--device": DeviceSettings.DeviceId = Engine.DeviceId = v; break;
				case "--name": DeviceSettings.DeviceName = Engine.DeviceName = v; break;
				case "--fb-id": DeviceSettings.FacebookId = v; break;
				case "--shared": DeviceSettings.SharedFolder = v; break;
				case "--seed": UnityEngine.Random.seed = int.Parse(v, Inv); break;
				case "--screen":
					// Accepts "800x600" or "800X600".
					string[] wh = v.Split('x', 'X');
					Engine.ScreenWidth = int.Parse(wh[0], Inv); Engine.ScreenHeight = int.Parse(wh[1], Inv); break;
				// The i-- makes the loop advance one slot, so the unknown option's value is read
				// as the next option name: "--x --seed 5" still applies the seed.
				default: Out("unknown option " + args[i]); i--; break;
			}
		}
		// Looks for "--device" anywhere in args, even in a value slot.
		if (!Array.Exists(args, x => x == "--device")) DeviceSettings.DeviceId = SystemInfo.deviceUniqueIdentifier;
		// Port 0 is passed to Server.Start, and the URL it reports becomes the base URL.
		if (serverUrl == null) { server = GameServer.Server.Start(0); serverUrl = server.Url; }
		Engine.ServerBaseUrl = serverUrl;
		Lobby.Register();
		Mission.Register();
		DebugScene.Register();
		// Set before the first scene loads.
		TokenDue = true;
		Application.LoadLevel("LoadLobby");
	}

	public static void Stop() { if (server != null) server.Stop(); server = null; }

	/// <summary>Runs one typed command; false on quit.</summary>
	public static bool Exec(string line)
	{
		line = line.Trim();
		// Blank lines and lines starting with "#" return true without being echoed.
		if (line.Length == 0 || line.StartsWith("#")) return true;
		Out("> " + line);
		int sp = line.IndexOf(' ');
		// The command is the text before the first space and the argument is the rest, trimmed; a
		// is that argument split on spaces.
		string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		string[] a = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// An exception from any command is printed and the loop continues.
		try
		{
			switch (cmd)
			{
				case "quit": return false;
				case "load": Application.LoadLevel(arg); break;
				case "step": Engine.Step(a.Length > 0 ? int.Parse(a[0], Inv) : 1); break;
				case "click": Click(arg); break;
				case "touch":
					// touch id phase x y [dx dy]: the delta is read only when more than five
					// tokens are given.
					Input.AddTouch(int.Parse(a[0], Inv), Enum.Parse<TouchPhase>(a[1], true), new Vector2(F(a[2]), F(a[3])),
						a.Length > 5 ? new Vector2(F(a[4]), F(a[5])) : Vector2.zero);
					break;
				case "mouse": Input.PressMouse(new Vector3(F(a[0]), F(a[1]), 0f)); break;
				case "key": Input.ReleaseKey(Enum.Parse<KeyCode>(arg, true)); break;
				case "gui": Engine.PressGui(arg); break;
				case "slider": Slider(arg); break;
				case "push": DDJni.ReceivePush(arg); break;
				case "show": Show(arg); break;
				case "prefs": foreach (var kv in Engine.Prefs().OrderBy(k => k.Key, StringComparer.Ordinal)) Out(kv.Key + " = " + Fmt(kv.Value)); break;
				default: Out("unknown command: " + cmd); break;
			}
		}
		catch (Exception e) { Out("[error] " + cmd + ": " + e.GetType().Name + ": " + e.Message); }
		// Returns false when the engine asked to quit, even if the command itself succeeded.
		return !Engine.QuitRequested;
	}

	/// <summary>slider <path> <value>: the player drags the UISlider at path to value (0..1).</summary>
	static void Slider(string arg)
	{
		// Splitting at the last space lets the path contain spaces; with no space, sp is -1 and
		// Substring throws, and Exec reports it.
		int sp = arg.LastIndexOf(' ');
		GameObject go = Find(arg.Substring(0, sp));
		UISlider s = go != null && go.activeInHierarchy ? go.GetComponent<UISlider>() : null;
		if (s == null) { Out("slider refused: " + arg.Substring(0, sp) + " is not an active slider"); return; }
		// The value is clamped to 0..1 before one frame runs.
		s.value = Mathf.Clamp01(F(arg.Substring(sp + 1)));
		Engine.Step(1);
	}

	static float F(string s) { return float.Parse(s, Inv); }

	/// <summary>
	/// Floats print with at most three decimals, invariant culture.
	/// </summary>
	static string Fmt(object v) { return v is float f ? f.ToString("0.###", Inv) : Convert.ToString(v, Inv); }

	/// <summary>NGUI click on the object at path: OnPress(true), OnPress(false), OnClick, then one frame.</summary>
	public static void Click(string path)
	{
		GameObject go = Find(path);
		// Checks run in order (missing, inactive, no collider, disabled), and only the first
		// failure is reported.
		string why = go == null ? "is not found" : !go.activeInHierarchy ? "is inactive" : go.GetComponent<Collider>() == null ? "has no collider"
			: !Clickable(go) ? "is disabled" : null;
		if (why != null) { Out("click refused: " + path + " " + why); return; }
		// The press and click messages are queued for the next frame, which the Step(1) call below
		// then runs.
		Engine.OnNextFrame(() => {
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		});
		Engine.Step(1);
	}

	static bool Clickable(GameObject go)
	{
		Collider c = go.GetComponent<Collider>();
		// A disabled collider or a disabled UIImageButton makes the object unclickable; an object
		// with neither counts as clickable.
		if (c != null && !c.enabled) return false;
		UIImageButton b = go.GetComponent<UIImageButton>();
		return b == null || b.isEnabled;
	}

	/// <summary>The object at a path: "/Root/a/b" from a root, "a/b" anywhere (as GameObject.Find), inactive ones too
	/// (active ones first); "name[i]" is the i-th (from 0) of the siblings with that name.</summary>
	public static GameObject Find(string path)
	{
		bool rooted = path.StartsWith("/");
		// Outer slashes are trimmed, so "/Root/a/" and "Root/a" give the same parts.
		string[] parts = path.Trim('/').Split('/');
		GameObject inactive = null;
		foreach (GameObject go in All())
		{
			Transform t = go.transform;
			int i = parts.Length - 1;
			// Walks up from each candidate while its names match the parts from last to first; i <
			// 0 means every part matched.
			while (i >= 0 && t != null && Matches(t, parts[i])) { t = t.parent; i--; }
			// A rooted path also needs the top matched object to have no parent.
			if (i >= 0 || (rooted && t != null)) continue;
			if (go.activeInHierarchy) return go;
			// The first active match returns at once; otherwise the first inactive match in
			// traversal order is kept.
			if (inactive == null) inactive = go;
		}
		return inactive;
	}

	static bool Matches(Transform t, string part)
	{
		int b = part.LastIndexOf('[');
		// Without a bracketed number (or with "[" at position 0), the part must equal the name
		// exactly; "Gun[1]" means name "Gun", index 1.
		if (b <= 0 || !part.EndsWith("]") || !int.TryParse(part.Substring(b + 1, part.Length - b - 2), out int n)) return t.name == part;
		string name = part.Substring(0, b);
		if (t.name != name) return false;
		// A root object only matches index 0.
		if (t.parent == null) return n == 0;
		// Counts same-named siblings before t: with children A, Gun, B, Gun, the second Gun has k
		// = 1.
		for (int i = 0, k = 0; i < t.parent.childCount; i++)
		{
			Transform c = t.parent.GetChild(i);
			if (c == t) return k == n;
			if (c.name == name) k++;
		}
		return false;
	}

	static IEnumerable<GameObject> All()
	{
		// Visits every root and its whole subtree in depth-first pre-order, inactive objects
		// included.
		foreach (GameObject r in Engine.Roots()) foreach (GameObject go in Tree(r.transform)) yield return go;
	}

	static IEnumerable<GameObject> Tree(Transform t)
	{
		yield return t.gameObject;
		for (int i = 0; i < t.childCount; i++) foreach (GameObject go in Tree(t.GetChild(i))) yield return go;
	}

	/// <summary>One line per object: indent, name, then "(inactive)", label text, sprite, fill, slider value, button state.</summary>
	public static void Show(string path)
	{
		// An empty path prints every root and then each GUI text line.
		if (path.Length == 0)
		{
			foreach (GameObject r in Engine.Roots()) ShowTree(r.transform, 0);
			foreach (string g in Engine.GuiText) Out("gui: " + g.Replace("\n", "\\n"));
			return;
		}
		GameObject go = Find(path);
		if (go == null) Out("show: " + path + " not found"); else ShowTree(go.transform, 0);
	}

	static void ShowTree(Transform t, int depth)
	{
		Out(Describe(t.gameObject, depth));
		for (int i = 0; i < t.childCount; i++) ShowTree(t.GetChild(i), depth + 1);
	}

	public static string Describe(GameObject go, int depth = 0)
	{
		// Two spaces of indent per depth level.
		StringBuilder sb = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
		// Uses activeSelf, so a child of an inactive object is not marked.
		if (!go.activeSelf) sb.Append(" (inactive)");
		UILabel l = go.GetComponent<UILabel>();
		if (l != null) sb.Append(" \"").Append((l.text ?? "").Replace("\n", "\\n")).Append('"');
		UISprite s = go.GetComponent<UISprite>();
		if (s != null)
		{
			if (!string.IsNullOrEmpty(s.spriteName)) sb.Append(" sprite=").Append(s.spriteName);
			// Fill is printed only when it differs from 1.
			if (s.fillAmount != 1f) sb.Append(" fill=").Append(s.fillAmount.ToString("0.##", Inv));
		}
		UISlider sl = go.GetComponent<UISlider>();
		if (sl != null) sb.Append(" value=").Append(sl.value.ToString("0.##", Inv));
		if (go.GetComponent<Collider>() != null || go.GetComponent<UIImageButton>() != null)
			sb.Append(Clickable(go) ? " [on]" : " [off]");
		AudioSource a = go.GetComponent<AudioSource>();
		if (a != null) sb.Append(" audio=").Append(a.clip != null ? a.clip.name : "").Append(a.enabled ? " on" : " off");
		// Objects tagged Enemy also print their world position to one decimal.
		if (go.tag == "Enemy") sb.Append(" pos=(").Append(string.Join(",", new[] { go.transform.position.x, go.transform.position.y, go.transform.position.z }.Select(v => v.ToString("0.0", Inv)))).Append(')');
		return sb.ToString();
	}
}
