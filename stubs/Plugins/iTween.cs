// Stand-in for iTween, written from the game's calls for this project: Hash, ScaleBy, ShakePosition and Stop only.
using System;
using System.Collections;
using UnityEngine;

/// <summary>One running tween on a GameObject. Keys read: name, time (default 1 s), x/y/z (ScaleBy factors),
/// easeType ("easeInOutSine", otherwise linear), loopType ("pingPong", otherwise none: the component removes itself
/// at the end), amount and islocal (ShakePosition).</summary>
public class iTween : MonoBehaviour
{
	public string _name;

	bool mShake, mLocal, mPingPong, mSine, mBack;
	float mTime = 1f, mElapsed;
	Vector3 mFrom, mTo;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>Scales the transform from its scale now to that scale times (x, y, z).</summary>
	public static void ScaleBy(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args);
		Vector3 scale = target.transform.localScale;
		tween.mFrom = scale;
		tween.mTo = new Vector3(scale.x * Number(args, "x"), scale.y * Number(args, "y"), scale.z * Number(args, "z"));
	}

	/// <summary>Moves the position by a random offset within +-amount that dies down over time, then puts it back.</summary>
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args);
		tween.mShake = true;
		tween.mLocal = Find(args, "islocal") is bool local && local;
		tween.mFrom = tween.mLocal ? target.transform.localPosition : target.transform.position;
		tween.mTo = Find(args, "amount") is Vector3 amount ? amount : Vector3.zero;
	}

	/// <summary>Ends every tween on target where it stands.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.enabled = false;
			Destroy(tween);
		}
	}

	static iTween Launch(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween._name = Find(args, "name") as string;
		if (Find(args, "time") != null) tween.mTime = Number(args, "time");
		tween.mPingPong = "pingPong".Equals(Find(args, "loopType") as string, StringComparison.OrdinalIgnoreCase);
		tween.mSine = "easeInOutSine".Equals(Find(args, "easeType") as string, StringComparison.OrdinalIgnoreCase);
		return tween;
	}

	static object Find(Hashtable args, string key)
	{
		foreach (DictionaryEntry e in args)
			if (key.Equals(e.Key as string, StringComparison.OrdinalIgnoreCase)) return e.Value;
		return null;
	}

	static float Number(Hashtable args, string key)
	{
		object value = Find(args, key);
		return value == null ? 1f : Convert.ToSingle(value);
	}

	void Update()
	{
		mElapsed += Time.deltaTime;
		bool done = mElapsed >= mTime;
		float t = mTime > 0f ? Mathf.Clamp(mElapsed / mTime, 0f, 1f) : 1f;
		if (mShake)
		{
			Vector3 pos = mFrom;
			if (!done)
			{
				float left = 1f - t;
				pos += new Vector3(UnityEngine.Random.Range(-mTo.x, mTo.x), UnityEngine.Random.Range(-mTo.y, mTo.y),
					UnityEngine.Random.Range(-mTo.z, mTo.z)) * left;
			}
			if (mLocal) transform.localPosition = pos; else transform.position = pos;
		}
		else
		{
			float p = mBack ? 1f - t : t;
			if (mSine) p = (1f - Mathf.Cos(p * Mathf.PI)) / 2f;
			transform.localScale = Vector3.Lerp(mFrom, mTo, p);
		}
		if (!done) return;
		if (mPingPong && !mShake)
		{
			mElapsed -= mTime;
			mBack = !mBack;
		}
		else
		{
			enabled = false;
			Destroy(this);
		}
	}
}
