// Stand-in for the Unity engine (written for this project): Time, Screen, Application, Resources, PlayerPrefs, Debug, SystemInfo.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime => Engine.DeltaTime * timeScale;
		public static float time => Engine.TimeNow;
	}

	public static class Screen
	{
		public static int width => Engine.ScreenWidth;
		public static int height => Engine.ScreenHeight;
	}

	public static class Application
	{
		public static string persistentDataPath { get { string p = Path.GetFullPath(Engine.DataFolder); Directory.CreateDirectory(p); return p; } }
		public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
		/// <summary>
		/// Always English here, whereas Unity reports the language of the operating system.
		/// </summary>
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static bool isLoadingLevel => Engine.Loading;
		public static void LoadLevel(string name) => Engine.LoadScene(Index(name), null);
		public static AsyncOperation LoadLevelAsync(int index) { var op = new AsyncOperation(); Engine.LoadScene(index, op); return op; }
		public static AsyncOperation LoadLevelAsync(string name) => LoadLevelAsync(Index(name));
		static int Index(string name)
		{
			int i = Engine.SceneIndex(name);
			if (i < 0) Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			return i;
		}
		/// <summary>
		/// Only writes a log line, whereas Unity opens the address in the system browser.
		/// </summary>
		public static void OpenURL(string url) => Engine.Log("[url] " + url);
		public static void Quit() { Engine.Log("[quit]"); Engine.QuitRequested = true; }
	}

	public static class SystemInfo
	{
		public static string deviceModel => Engine.DeviceName ?? "Stand-in device";
		// Engine.DeviceId when set, else stable per data folder, so two hosts with two data folders are two devices.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (Engine.DeviceId != null) return Engine.DeviceId;
				byte[] h = System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(Path.GetFullPath(Engine.DataFolder)));
				return Convert.ToHexString(h).ToLowerInvariant();
			}
		}
	}

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
	}

	public class TextAsset : Object
	{
		readonly string content;
		public TextAsset(string text) { content = text ?? ""; }
		public string text => content;
		public override string ToString() => content;
	}

	public static class Resources
	{
		// A prefab registered by the host (the template), else a text asset <ResourcesFolder>/<path>.txt, else null.
		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type type)
		{
			Object o = Engine.Prefab(path);
			if (o == null)
			{
				string file = Path.Combine(Engine.ResourcesFolder, path + ".txt");
				if (File.Exists(file)) o = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
			return o != null && type.IsInstanceOfType(o) ? o : null;
		}
		/// <summary>
		/// Frees nothing and returns an operation that is already done, whereas Unity unloads
		/// unreferenced assets in the background.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
	}

	public static class PlayerPrefs
	{
		// File <DataFolder>/PlayerPrefs.txt, a line per key: "i|f|s <TAB> key <TAB> value" (\t \n \\ escaped).
		static Dictionary<string, object> data;
		static string loadedFrom;
		static string FilePath => Path.Combine(Path.GetFullPath(Engine.DataFolder), "PlayerPrefs.txt");

		internal static void Unload() { data = null; loadedFrom = null; }
		static Dictionary<string, object> Data
		{
			get
			{
				if (data != null && loadedFrom == FilePath) return data;
				data = new Dictionary<string, object>(); loadedFrom = FilePath;
				if (File.Exists(loadedFrom))
					foreach (string line in File.ReadAllLines(loadedFrom))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string k = Unesc(p[1]), v = Unesc(p[2]);
						if (p[0] == "i" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) data[k] = i;
						else if (p[0] == "f" && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) data[k] = f;
						else if (p[0] == "s") data[k] = v;
					}
				return data;
			}
		}
		static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unesc(string s)
		{
			var b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 >= s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}
		internal static IEnumerable<KeyValuePair<string, object>> Entries() => Data.OrderBy(p => p.Key, StringComparer.Ordinal).ToList();

		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue) => Data.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => Data.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		/// <summary>
		/// Each setter rewrites the whole file at once through Save, whereas Unity keeps changes in
		/// memory until Save is called or the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { Data[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Data[key] = value; Save(); }
		public static void SetString(string key, string value) { Data[key] = value ?? ""; Save(); }
		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var p in Data)
			{
				string kind = p.Value is int ? "i" : p.Value is float ? "f" : "s";
				string v = p.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture);
				sb.Append(kind).Append('\t').Append(Esc(p.Key)).Append('\t').Append(Esc(v)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, sb.ToString());
		}
	}

	public static class Debug
	{
		static string Str(object o) => o == null ? "Null" : o.ToString();
		// A message that already carries the device stand-in's tag is printed as it is.
		public static void Log(object message) { string m = Str(message); Engine.Log(m.StartsWith("[device] ") ? m : "[log] " + m); }
		public static void LogWarning(object message) => Engine.Log("[warn] " + Str(message));
		public static void LogError(object message) => Engine.Log("[error] " + Str(message));
		/// <summary>
		/// Only logs the line and ignores the duration, whereas Unity draws the line in the Scene
		/// view for that long.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) => Engine.Log("[draw] line " + start + " " + end + " " + color);
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) => Engine.Log("[draw] ray " + start + " " + dir + " " + color);
	}
}
