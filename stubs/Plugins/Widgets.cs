// Stand-in for NGUI's widgets, written from the game's calls for this project: they keep state and render nothing.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
	public int depth;
	public Vector4 clipRange;
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public class UIScrollBar : MonoBehaviour
{
	public UIWidget background;
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 640;
}

public class UIStretch : MonoBehaviour
{
	public Camera uiCamera;
}

/// <summary>A named placeholder for an atlas; only its replacement is set by the game.</summary>
public class UIAtlas : MonoBehaviour
{
	public UIAtlas replacement;
}

/// <summary>A named placeholder for a font; only its replacement is set by the game.</summary>
public class UIFont : MonoBehaviour
{
	public UIFont replacement;
}

/// <summary>Reposition puts the active children in a row (Horizontal) or a column (Vertical, downwards), one cell apart.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Vertical;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted;

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.activeSelf) children.Add(child);
		}
		if (sorted) children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < children.Count; i++)
		{
			Vector3 pos = children[i].localPosition;
			pos.x = arrangement == Arrangement.Horizontal ? i * cellWidth : 0f;
			pos.y = arrangement == Arrangement.Vertical ? -i * cellHeight : 0f;
			children[i].localPosition = pos;
		}
	}
}

/// <summary>isEnabled turns the collider on and off (the host refuses clicks without an enabled collider) and shows
/// the matching sprite on target; OnEnable and OnPress also refresh it.</summary>
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	bool mEnabled = true;

	public bool isEnabled
	{
		get
		{
			Collider c = GetComponent<Collider>();
			return c != null ? c.enabled : mEnabled;
		}
		set
		{
			mEnabled = value;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
			Show(value ? normalSprite : disabledSprite);
		}
	}

	void OnEnable()
	{
		Show(isEnabled ? normalSprite : disabledSprite);
	}

	void OnPress(bool pressed)
	{
		if (isEnabled) Show(pressed ? pressedSprite : normalSprite);
	}

	void Show(string sprite)
	{
		if (target != null && !string.IsNullOrEmpty(sprite)) target.spriteName = sprite;
	}
}
