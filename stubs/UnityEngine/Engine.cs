// Stand-in for the Unity engine (written for this project): the host API (Engine), frame loop, messages, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// ---- settings (the host sets them) ----
		public static string DataFolder = "data";
		public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string ServerBaseUrl;
		public static int ScreenWidth = 960, ScreenHeight = 640;
		public static float DeltaTime = 1f / 30f;
		public static Action<string> Output = Console.WriteLine;
		public static bool QuitRequested;                            // set by Application.Quit
		public static readonly List<string> GuiText = new List<string>(); // "label <text>" / "button <text>" from the last OnGUI pass

		// ---- internal state ----
		internal static int Defer, BuildingTemplate;
		internal static bool InFrame;
		internal static float TimeNow;
		internal static string GuiPressed;
		static string guiPending;
		static readonly List<GameObject> all = new List<GameObject>();
		static readonly List<Component> pending = new List<Component>();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<(Object obj, float due)> delayedDestroy = new List<(Object, float)>();
		static (int index, AsyncOperation op)? pendingLoad;
		internal static string LoadedLevelName = "";
		internal static bool Loading;

		internal static void Log(string line) => Output?.Invoke(line);
		internal static void LogException(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Log("[error] " + e);
		}

		// ---- host API ----
		public static void RegisterScene(string name, Action build)
		{
			int i = scenes.FindIndex(s => s.name == name);
			if (i >= 0) scenes[i] = (name, build); else scenes.Add((name, build));
		}
		public static void RegisterPrefab(string path, Func<GameObject> build)
		{
			prefabBuilders[path] = build;
			prefabs.Remove(path);
		}
		public static void PressGui(string text) => guiPending = text;
		/// <summary>The device's id and name as SystemInfo gives them (null: from the data folder, a fixed name).</summary>
		public static string DeviceId, DeviceName;
		static System.Action eventPending;
		/// <summary>Runs an input event in the next frame, after the new behaviours' Start and before Update.</summary>
		public static void OnNextFrame(System.Action e) => eventPending += e;
		public static IEnumerable<GameObject> Roots() => Live().Where(g => g.transform.parentField == null).ToList();
		public static IEnumerable<KeyValuePair<string, object>> Prefs() => PlayerPrefs.Entries();

		// Forgets every object, scene, prefab, pending input and the loaded PlayerPrefs (settings stay).
		public static void Reset()
		{
			foreach (GameObject g in Roots()) DestroyNow(g);
			all.Clear(); eventPending = null; pending.Clear(); scenes.Clear(); prefabBuilders.Clear(); prefabs.Clear();
			destroyQueue.Clear(); delayedDestroy.Clear(); invokes.Clear(); pendingLoad = null; GuiText.Clear();
			TimeNow = 0; Time.timeScale = 1f; LoadedLevelName = "";
			Loading = QuitRequested = inLoad = false; guiPending = GuiPressed = null; Defer = BuildingTemplate = 0;
			Input.Reset(); PlayerPrefs.Unload(); Physics.Reset();
		}

		public static void Step(int frames = 1)
		{
			for (int n = 0; n < frames; n++) Frame();
		}

		static void Frame()
		{
			InFrame = true;
			try
			{
				Input.BeginFrame();
				GuiPressed = guiPending; guiPending = null;
				// Unity measures deltaTime from the real time each frame takes; here every frame
				// advances by the same DeltaTime times Time.timeScale, whatever the wall clock
				// does.
				TimeNow += DeltaTime * Time.timeScale;

				foreach (MonoBehaviour b in Running(false))
				{
					if (b.started || !Alive(b)) continue;
					b.started = true;
					MethodInfo m = FindMethod(b.GetType(), "Start");
					if (m != null && Call(b, m, null) is IEnumerator e) b.StartCoroutine(e);
				}
				System.Action events = eventPending; eventPending = null;
				events?.Invoke();
				Pass("Update");
				RunInvokes();
				foreach (GameObject g in Live())
					foreach (Component c in g.comps.ToArray())
						if (c is MonoBehaviour mb && mb.routines.Count > 0)
						{
							foreach (Coroutine co in mb.routines.ToArray()) co.Step();
							mb.routines.RemoveAll(co => co.done);
						}
				Pass("LateUpdate");
				// FixedUpdate is sent once per frame, after LateUpdate, with the frame's own step.
				// Unity calls it on its own fixed timestep, zero or more times per frame, before
				// Update.
				Pass("FixedUpdate");
				Physics.Step(DeltaTime * Time.timeScale);
				GuiText.Clear();
				// OnGUI is sent once per frame here, while Unity calls it once per GUI event,
				// often several times a frame. GuiText, cleared just above, therefore holds only
				// this pass's labels and buttons.
				Pass("OnGUI");
				GuiPressed = null;
				EndOfFrame();
			}
			finally { InFrame = false; }
		}

		static void Pass(string message)
		{
			foreach (MonoBehaviour b in Running(true))
				if (Alive(b)) Send(b, message);
		}
		static bool Alive(Behaviour b) => !b.destroyed && b.enabledField && b.go != null && !b.go.destroyed && b.go.activeInHierarchy;

		// The behaviours that get frame messages now: awoken, enabled, on active objects (and started, when asked).
		static List<MonoBehaviour> Running(bool started)
		{
			var l = new List<MonoBehaviour>();
			foreach (GameObject g in Live())
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.comps)
					if (c is MonoBehaviour b && b.awoken && b.enabledField && !b.destroyed && (!started || b.started)) l.Add(b);
			}
			return l;
		}

		static void EndOfFrame()
		{
			foreach (var d in delayedDestroy.ToArray())
				if (d.due <= TimeNow + 1e-5f) { delayedDestroy.Remove(d); destroyQueue.Add(d.obj); }
			while (destroyQueue.Count > 0)
			{
				Object[] q = destroyQueue.ToArray(); destroyQueue.Clear();
				foreach (Object o in q) DestroyNow(o);
			}
			while (pendingLoad is (var index, var op)) { pendingLoad = null; DoLoad(index, op); }
		}

		// ---- objects ----
		internal static void Register(GameObject g) => all.Add(g);
		internal static IEnumerable<GameObject> Live()
		{
			all.RemoveAll(g => g.destroyed);
			return all.ToArray();
		}

		internal static object Create(Type type)
		{
			try { return Activator.CreateInstance(type, true); }
			catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
		}

		static Type[] typeCache;
		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name);
				if (t != null) return t;
			}
			typeCache ??= AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } }).ToArray();
			return typeCache.FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
		}

		internal static void Attached(Component c)
		{
			if (c.go.template) return;
			if (Defer > 0) pending.Add(c);
			else if (c.go.activeInHierarchy) Wake(c);
		}

		internal static void FlushAwake()
		{
			if (Defer > 0) return;
			while (pending.Count > 0)
			{
				Component[] p = pending.ToArray(); pending.Clear();
				foreach (Component c in p)
					if (!c.destroyed && !c.go.destroyed && c.go.activeInHierarchy) Wake(c);
			}
		}

		static void Wake(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			Send(c, "Awake");
			if (c.destroyed || !c.go.activeInHierarchy) return;
			if (c is Behaviour b && !b.enabledField) return;
			c.EngineEnable();
			Send(c, "OnEnable");
		}

		// g has just become active in the hierarchy.
		internal static void Activate(GameObject g)
		{
			if (g.template) return;
			foreach (Component c in g.comps.ToArray())
			{
				if (c.destroyed) continue;
				if (Defer > 0) { if (!c.awoken) pending.Add(c); continue; }
				if (!c.awoken) Wake(c);
				else if (!(c is Behaviour b) || b.enabledField) { c.EngineEnable(); Send(c, "OnEnable"); }
				if (!g.activeInHierarchy) return;
			}
			foreach (Transform t in g.transform.children.ToArray())
				if (t.go.activeSelf && g.activeInHierarchy) Activate(t.go);
		}

		// g is about to become inactive in the hierarchy.
		internal static void Deactivate(GameObject g)
		{
			if (g.template) return;
			foreach (Component c in g.comps.ToArray())
			{
				if (!c.awoken || c.destroyed) continue;
				if (c is MonoBehaviour m) m.StopAllCoroutines();
				if (c is Behaviour b && !b.enabledField) continue;
				c.EngineDisable();
				Send(c, "OnDisable");
			}
			foreach (Transform t in g.transform.children.ToArray())
				if (t.go.activeSelf) Deactivate(t.go);
		}

		internal static void QueueDestroy(Object o, float t)
		{
			if (t > 0) delayedDestroy.Add((o, TimeNow + t));
			else if (!destroyQueue.Contains(o)) destroyQueue.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				if (g.template) return;
				if (g.activeInHierarchy) Deactivate(g);
				DestroyTree(g);
				g.transform.parentField?.children.Remove(g.transform);
				g.transform.parentField = null;
			}
			else if (o is Component c)
			{
				if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead."); return; }
				if (c.go == null || c.go.template) return;
				if (c.awoken)
				{
					if (c.go.activeInHierarchy && (!(c is Behaviour b) || b.enabledField)) { c.EngineDisable(); Send(c, "OnDisable"); }
					Send(c, "OnDestroy");
				}
				Forget(c);
				c.go.comps.Remove(c);
			}
			else o.destroyed = true;
		}

		static void DestroyTree(GameObject g)
		{
			foreach (Component c in g.comps.ToArray())
				if (c.awoken && !c.destroyed) Send(c, "OnDestroy");
			foreach (Transform t in g.transform.children.ToArray()) DestroyTree(t.go);
			foreach (Component c in g.comps) Forget(c);
			g.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour m) { m.StopAllCoroutines(); CancelInvoke(m, null); }
		}

		// ---- messages (reflection, public or not, up the class hierarchy) ----
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			MethodInfo m = null;
			for (Type t = type; t != null && t.Assembly != typeof(Engine).Assembly && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.ContainsGenericParameters) { m = mi; break; }
			return methods[(type, name)] = m;
		}

		internal static bool Send(Component c, string name, object arg = null)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			object r = Call(c, m, arg);
			if (r is IEnumerator e && c is MonoBehaviour mb && !mb.destroyed) mb.StartCoroutine(e);
			return true;
		}

		static object Call(Component c, MethodInfo m, object arg)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				if (arg == null) arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
				else if (!pt.IsInstanceOfType(arg) && arg is IConvertible) { try { arg = Convert.ChangeType(arg, pt); } catch { } }
				args = new[] { arg };
			}
			try { return m.Invoke(c, args); }
			catch (Exception e) { LogException(e); return null; }
		}

		// ---- Invoke ----
		sealed class Inv { public MonoBehaviour b; public string name; public float due, rate; }
		static readonly List<Inv> invokes = new List<Inv>();
		internal static void AddInvoke(MonoBehaviour b, string name, float t, float rate) => invokes.Add(new Inv { b = b, name = name, due = TimeNow + t, rate = rate });
		internal static void CancelInvoke(MonoBehaviour b, string name) => invokes.RemoveAll(i => i.b == (object)b && (name == null || i.name == name));
		internal static bool IsInvoking(MonoBehaviour b, string name) => invokes.Exists(i => i.b == (object)b && (name == null || i.name == name));
		static void RunInvokes()
		{
			foreach (Inv i in invokes.ToArray())
			{
				if (i.b.destroyed) { invokes.Remove(i); continue; }
				if (i.due > TimeNow + 1e-5f || !invokes.Contains(i)) continue;
				if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
				if (!Send(i.b, i.name)) Debug.LogError("Trying to Invoke method: " + i.b.GetType().Name + "." + i.name + " couldn't be called.");
			}
		}

		// ---- scenes ----
		internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);
		internal static void LoadScene(int index, AsyncOperation op)
		{
			if (index < 0) return; // an unknown name, already reported
			if (index >= scenes.Count) { Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings."); return; }
			Loading = true;
			bool busy = pendingLoad != null || InFrame || inLoad;
			pendingLoad = (index, op);
			if (busy) return;
			while (pendingLoad is (var i, var o)) { pendingLoad = null; DoLoad(i, o); }
		}
		static bool inLoad;

		static void DoLoad(int index, AsyncOperation op)
		{
			Loading = inLoad = true;
			foreach (GameObject g in Roots()) if (!g.keep) DestroyNow(g);
			LoadedLevelName = scenes[index].name;
			Log("[scene] " + LoadedLevelName);
			Defer++;
			try { scenes[index].build(); }
			catch (Exception e) { LogException(e); }
			finally { Defer--; }
			FlushAwake();
			foreach (GameObject g in Live())
				if (g.activeInHierarchy)
					foreach (Component c in g.comps.ToArray())
						if (c is MonoBehaviour b && b.awoken && !b.destroyed) Send(b, "OnLevelWasLoaded", index);
			inLoad = false; Loading = pendingLoad != null;
			if (op != null) op.isDone = true;
		}

		// ---- prefabs and resources ----
		internal static GameObject Prefab(string path)
		{
			if (prefabs.TryGetValue(path, out GameObject g) && g != null) return g;
			if (!prefabBuilders.TryGetValue(path, out var build)) return null;
			BuildingTemplate++;
			try { g = build(); }
			finally { BuildingTemplate--; }
			return prefabs[path] = g;
		}
	}
}
