// Stand-in for NGUI's NGUITools and Localization, written from the game's calls for this project.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	const string SoundKey = "NGUITools.soundVolume";

	/// <summary>Kept in PlayerPrefs so that a sound switched off stays off in the next run.</summary>
	public static float soundVolume
	{
		get { return PlayerPrefs.GetFloat(SoundKey, 1f); }
		set { PlayerPrefs.SetFloat(SoundKey, value); }
	}

	public static void PlaySound(AudioClip clip)
	{
		PlaySound(clip, 1f);
	}

	/// <summary>Logs "[sound] clip" unless the clip is missing or the volume (times soundVolume) is 0.</summary>
	public static void PlaySound(AudioClip clip, float volume)
	{
		if (clip != null && volume * soundVolume > 0f) Engine.Output?.Invoke("[sound] " + clip.name);
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++) SetLayer(t.GetChild(i).gameObject, layer);
	}

	/// <summary>The first T on go or one of its parents, or null.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}

/// <summary>Get(key) looks the key up in Resources/Localization.txt (lines "key = value", "\n" for a line break)
/// and answers the key itself when there is no entry.</summary>
public class Localization
{
	static Localization mInstance;
	Dictionary<string, string> mTable;

	public static Localization instance
	{
		get { return mInstance ?? (mInstance = new Localization()); }
	}

	public string Get(string key)
	{
		if (mTable == null) Load();
		string value;
		return key != null && mTable.TryGetValue(key, out value) ? value : key;
	}

	void Load()
	{
		mTable = new Dictionary<string, string>();
		TextAsset asset = Resources.Load("Localization") as TextAsset;
		if (asset == null) return;
		foreach (string line in asset.text.Split('\n'))
		{
			int eq = line.IndexOf('=');
			if (eq <= 0) continue;
			mTable[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
	}
}
