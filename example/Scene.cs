// Host standing in for the engine's scenes/player: small builders for scene and prefab objects.
using System.Collections.Generic;
using UnityEngine;

static class Scene
{
	// A new object (under parent when given), active or not.
	public static GameObject Go(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		if (!active) go.SetActive(false);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	// A child with a component of type T.
	public static T Add<T>(string name, GameObject parent, bool active = true) where T : Component { return Go(name, parent, active).AddComponent<T>(); }

	public static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel l = Add<UILabel>(name, parent);
		l.text = text;
		return l;
	}

	public static UISprite Sprite(string name, GameObject parent, string spriteName = "")
	{
		UISprite s = Add<UISprite>(name, parent);
		s.spriteName = spriteName;
		return s;
	}

	// A clickable object (BoxCollider) under parent.
	public static GameObject Button(string name, GameObject parent, bool active = true)
	{
		GameObject go = Go(name, parent, active);
		go.AddComponent<BoxCollider>();
		return go;
	}

	// A clickable object with a script on it.
	public static T Button<T>(string name, GameObject parent, bool active = true) where T : Component { return Button(name, parent, active).AddComponent<T>(); }

	// Placeholder art: an AudioClip with a name.
	public static AudioClip Clip(string name) { AudioClip c = new AudioClip(); c.name = name; return c; }

	// "UI Root (2D)" (UIRoot, RootAdjustment) / "Camera" (Camera) / "Anchor", where SHDialogQueue puts dialogs; returns the Anchor.
	public static GameObject UIRoot()
	{
		GameObject root = Go("UI Root (2D)");
		Add<UIRoot>(root);
		Add<RootAdjustment>(root);
		GameObject cam = Go("Camera", root);
		Add<Camera>(cam).orthographic = true;
		return Go("Anchor", cam);
	}

	static readonly Dictionary<string, Object> art = new Dictionary<string, Object>();

	// Placeholder art asset (UIAtlas, UIFont...): a prefab template outside the scene, built once per name.
	public static T Art<T>(string name) where T : Component
	{
		string path = "Art/" + typeof(T).Name + "/" + name;
		if (!art.ContainsKey(path))
		{
			Engine.RegisterPrefab(path, () => { GameObject go = Go(name); go.AddComponent<T>(); return go; });
			art[path] = (Resources.Load(path) as GameObject).GetComponent<T>();
		}
		return (T)art[path];
	}

	// The root objects that the device stand-in answers (DDJni sends to them by name).
	public static void DeviceReceivers()
	{
		Add<DDAplication>("DDAplication", null);
		Add<DDAD>("DDAD", null);
		if (Program.TokenDue) { Program.TokenDue = false; Engine.OnNextFrame(com.cocos2d.fendetec.template.DDJni.ReceivePushToken); }
	}
}
