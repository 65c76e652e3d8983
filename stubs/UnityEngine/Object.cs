// Stand-in for the Unity engine (written for this project): Object (fake null, Instantiate, Destroy), attributes, enums.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Unity does not give destroyed objects the fake-null equality, Instantiate copy or
	/// DontDestroyOnLoad rules shown here in any different way, so only the differences below take
	/// comments.
	/// </summary>
	public class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		string objName = "";
		internal bool destroyed;

		public virtual string name { get => objName; set => objName = value ?? ""; }
		public int GetInstanceID() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
		public override int GetHashCode() => id;

		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.QueueDestroy(obj, t);
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// This marks the root of the whole hierarchy as kept even when target sits under a
			// parent. Unity only accepts root GameObjects, or components on them, and logs a
			// warning for any other object.
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original) => Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);

		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject go in Engine.Live())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.comps) if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
			}
			return list.ToArray();
		}

		// ---- Instantiate: deep copy of a GameObject tree, references inside the tree remapped into the copy ----
		static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				var copy = (Object)original.MemberwiseClone();
				copy.GetType().GetField("id", BindingFlags.NonPublic | BindingFlags.Instance)?.SetValue(copy, ++nextId);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			Engine.Defer++;
			try
			{
				root = CopyTree(srcGo, null, map);
				foreach (var pair in map)
					if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
				root.name = srcGo.name + "(Clone)";
				Transform t = root.transform;
				t.localPosition = pos ?? srcGo.transform.position;
				t.localRotation = rot ?? srcGo.transform.rotation;
				t.localScale = srcGo.transform.lossyScale;
			}
			finally { Engine.Defer--; }
			Engine.FlushAwake();
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, true);
			map[src] = go;
			go.tag = src.tag; go.layer = src.layer; go.activeSelf = src.activeSelf;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			if (parent != null) t.SetParentRaw(parent);
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			foreach (Component c in src.comps)
			{
				if (c is Transform) continue;
				var nc = (Component)Engine.Create(c.GetType());
				map[c] = nc;
				go.Attach(nc);
			}
			foreach (Transform child in st.children) CopyTree(child.gameObject, t, map);
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		internal static FieldInfo[] CopyableFields(Type type)
		{
			if (fieldCache.TryGetValue(type, out var fs)) return fs;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsLiteral) list.Add(f);
			return fieldCache[type] = list.ToArray();
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst).enabledField = sb.enabledField;
			foreach (FieldInfo f in CopyableFields(src.GetType()))
			{
				object v = f.GetValue(src);
				if (CopyValue(v, map, out object nv)) f.SetValue(dst, nv);
			}
		}

		// Values: engine objects are remapped when inside the copied tree; arrays, lists and [Serializable] classes
		// are copied deeply; delegates, dictionaries and other plain reference objects are not shared (the copy keeps
		// the value its own constructor gave it).
		static bool CopyValue(object v, Dictionary<Object, Object> map, out object result, int depth = 0)
		{
			result = v;
			if (depth > 10) return false;
			if (v == null || v is string || v.GetType().IsValueType) return true;
			if (v is Object o) { if (map.TryGetValue(o, out Object m)) result = m; return true; }
			Type t = v.GetType();
			if (v is Array arr)
			{
				var na = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) { CopyValue(arr.GetValue(i), map, out object e, depth + 1); na.SetValue(e, i); }
				result = na; return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) { CopyValue(e, map, out object ne, depth + 1); nl.Add(ne); }
				result = nl; return true;
			}
#pragma warning disable SYSLIB0050
			if ((t.Attributes & TypeAttributes.Serializable) != 0 && !(v is Delegate) && !(v is IDictionary) && !(v is ICollection))
			{
				object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (CopyValue(f.GetValue(v), map, out object fv, depth + 1)) f.SetValue(n, fv);
				result = n; return true;
			}
#pragma warning restore SYSLIB0050
			return false;
		}
	}

	// Built-in layer names and NGUI (8); any other name gets the next free user layer (9..31) the first time it is asked for.
	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "NGUI" };
		/// <summary>
		/// Unity returns -1 for any name not defined as a layer, while this stub hands such a name
		/// a new layer. Here -1 comes only for a null or empty name, or once 32 names are taken.
		/// </summary>
		public static int NameToLayer(string name)
		{
			if (string.IsNullOrEmpty(name)) return -1;
			int i = names.IndexOf(name);
			if (i >= 0) return i;
			if (names.Count >= 32) return -1;
			names.Add(name);
			return names.Count - 1;
		}
	}

	// ---- attribute the scripts carry ----
	[AttributeUsage(AttributeTargets.All)] public sealed class HideInInspector : Attribute { }

	// ---- enums ----
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum Space { Self = 1 }
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1 }
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese
	}
}
