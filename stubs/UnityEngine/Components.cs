// Stand-in for the Unity engine (written for this project): camera, light, audio, renderer, material, texture, immediate GUI.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic; // kept only; views are perspective here
		float aspectSet = -1f;
		public float aspect { get => aspectSet > 0 ? aspectSet : (float)Screen.width / Screen.height; set => aspectSet = value; }

		// The enabled camera tagged "MainCamera" on an active object.
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.Live())
					if (g.tag == "MainCamera" && g.activeInHierarchy)
					{
						Camera c = g.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * l.z;
			if (h == 0) return new Vector3(0.5f, 0.5f, l.z);
			return new Vector3(0.5f + l.x / (2 * h * aspect), 0.5f + l.y / (2 * h), l.z);
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class AudioClip : Object
	{
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop, mute, playOnAwake = true;

		// A clip that can be heard is logged as "[sound] <clip name>".
		static void Sound(AudioClip c, float v)
		{
			if (c != null && v > 0 && AudioListener.volume > 0 && !AudioListener.pause) Engine.Log("[sound] " + c.name);
		}
		public void Play()
		{
			if (!enabled || go == null || !go.activeInHierarchy) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			if (!mute) Sound(clip, volume);
		}
		internal override void EngineEnable() { if (playOnAwake && clip != null) Play(); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		// Like Unity's: the first read gives this renderer its own copy (copies made by Instantiate share until then).
		public Material material
		{
			get
			{
				if (mat == null || mat.owner != this) mat = mat == null ? new Material((Shader)null) : new Material(mat);
				mat.owner ??= this;
				return mat;
			}
			set { mat = value; if (value != null) value.owner ??= this; }
		}
		// Visible: enabled, on an active object, and in front of the main camera inside its view.
		public bool isVisible
		{
			get
			{
				if (!enabled || go == null || !go.activeInHierarchy) return false;
				Camera cam = Camera.main;
				if (cam == null) return false;
				Vector3 v = cam.WorldToViewportPoint(transform.position);
				return v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		internal Renderer owner;
		public Material(Shader shader) { this.shader = shader; name = shader?.name ?? "Material"; }
		public Material(Material source)
		{
			shader = source.shader; name = source.name;
			foreach (var p in source.props) props[p.Key] = p.Value;
		}
		T Get<T>(string key, T def) => props.TryGetValue(key, out object v) && v is T t ? t : def;
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
		public void SetColor(string name, Color c) => props[name] = c;
		public void SetTexture(string name, Texture t) => props[name] = t;
		public Texture GetTexture(string name) => Get<Texture>(name, null);
		public void SetTextureOffset(string name, Vector2 v) => props[name + "_ST.offset"] = v;
		public Vector2 GetTextureOffset(string name) => Get(name + "_ST.offset", Vector2.zero);
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		byte[] data;
		public Texture2D(int width, int height) { }
		// Keeps the bytes.
		public bool LoadImage(byte[] bytes)
		{
			data = bytes;
			return bytes != null && bytes.Length > 0;
		}
		// The loaded bytes, or a blank 1x1 PNG.
		public byte[] EncodeToPNG() => data ?? System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");
	}

	// ---- immediate-mode GUI: what OnGUI draws is kept in Engine.GuiText; Engine.PressGui(text) presses a button ----
	public sealed class GUILayoutOption { }

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) => Engine.GuiText.Add("label " + text);
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			Engine.GuiText.Add("button " + text);
			if (Engine.GuiPressed == null || Engine.GuiPressed != text) return false;
			Engine.GuiPressed = null;
			return true;
		}
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
	}
}
