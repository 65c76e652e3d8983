// Stand-in for the Unity engine (written for this project): GameObject, Component, Behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
		public string tag { get => go.tag; set => go.tag = value; }

		public T GetComponent<T>() where T : class => go.GetComponent<T>();
		public T[] GetComponents<T>() where T : class => go.GetComponents<T>();

		public Renderer renderer => go.renderer;
		public Rigidbody rigidbody => go.rigidbody;

		// Engine hooks for built-in components (AudioSource plays on enable, colliders leave contacts).
		internal virtual void EngineEnable() { }
		internal virtual void EngineDisable() { }
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;
		internal bool started;
		public bool enabled
		{
			get => enabledField;
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				if (!awoken || go == null || !go.activeInHierarchy || destroyed) return;
				if (value) { EngineEnable(); Engine.Send(this, "OnEnable"); }
				else { EngineDisable(); Engine.Send(this, "OnDisable"); }
			}
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal readonly bool template;
		internal bool keep, activeField = true;
		Transform tr;
		string tagField = "Untagged";

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool _)
		{
			this.name = name;
			template = Engine.BuildingTemplate > 0;
			if (!template) Engine.Register(this);
			tr = new Transform();
			Attach(tr);
		}

		public Transform transform => tr;
		public string tag { get => tagField; set => tagField = value ?? "Untagged"; }
		public int layer { get; set; }
		public bool activeSelf { get => activeField; internal set => activeField = value; }
		public bool activeInHierarchy => activeField && (tr.parentField == null || tr.parentField.go.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (activeField == value) return;
			bool before = activeInHierarchy;
			if (before && !value) Engine.Deactivate(this);
			activeField = value;
			if (!before && activeInHierarchy) Engine.Activate(this);
		}

		// ---- components ----
		internal void Attach(Component c)
		{
			c.go = this;
			comps.Add(c);
			Engine.Attached(c);
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(string className)
		{
			Type t = Engine.FindType(className);
			if (t == null) { Debug.LogError("AddComponent: no script named " + className); return null; }
			return AddComponent(t);
		}
		public Component AddComponent(Type type)
		{
			var c = (Component)Engine.Create(type);
			Attach(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			// A component marked destroyed is skipped at once here, whereas Unity still returns it
			// until the end of the frame in which Destroy was called.
			foreach (Component c in comps) if (c is T t && !c.destroyed) return t;
			return null;
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : class
		{
			var l = new List<T>();
			foreach (Component c in comps) if (c is T t && !c.destroyed) l.Add(t);
			return l.ToArray();
		}

		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		// ---- messages ----
		public void SendMessage(string method, object value) => SendMessage(method, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			bool found = false;
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour && !c.destroyed) found |= Engine.Send(c, method, value);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		// ---- finding ----
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rooted = name[0] == '/';
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject g in Engine.Live())
			{
				if (g.name != parts[parts.Length - 1] || !g.activeInHierarchy) continue;
				Transform t = g.tr;
				int i = parts.Length - 2;
				for (; i >= 0; i--) { t = t.parentField; if (t == null || t.go.name != parts[i]) break; }
				if (i < 0 && (!rooted || t.parentField == null)) return g;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined just finds nothing here and gives null, unlike Unity,
			// which throws for an undefined tag.
			foreach (GameObject g in Engine.Live()) if (g.tagField == tag && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var l = new List<GameObject>();
			// An undefined tag gives an empty array here, whereas Unity throws.
			foreach (GameObject g in Engine.Live()) if (g.tagField == tag && g.activeInHierarchy) l.Add(g);
			return l.ToArray();
		}
	}
}
