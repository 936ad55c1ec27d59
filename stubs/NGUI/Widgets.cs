// Stand-in for the NGUI widget plugin: widgets (labels, sprites, textures), panels, the root, viewports and atlases.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.StandIn;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		Center
	}

	public Color color = Color.white;
	public int depth;
	public Pivot pivot = Pivot.Center;

	public float alpha
	{
		get { return color.a; }
		set { color = new Color(color.r, color.g, color.b, value); }
	}

	public Transform cachedTransform { get { return transform; } }
	public Vector2 pivotOffset { get { return new Vector2(0.5f, 0.5f); } }
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	public UIPanel panel
	{
		get
		{
			UIPanel found = GetComponentInParent<UIPanel>();
			return found != null ? found : transform.root.gameObject.AddComponent<UIPanel>();
		}
	}

	public virtual void MakePixelPerfect()
	{
	}

	protected bool Visible
	{
		get
		{
			UIPanel inPanel = GetComponentInParent<UIPanel>();
			return alpha > 0f && (inPanel == null || inPanel.alpha > 0f);
		}
	}
}

public class UILabel : UIWidget, IScreenText
{
	public enum Effect
	{
		None, Outline
	}

	public string text = "";
	public Effect effectStyle;
	public Color effectColor = Color.black;
	public int lineWidth;
	public bool shrinkToFit;

	/// <summary>
	/// Half a unit per character of the longest line by one unit per line here; NGUI measures the
	/// text with the label's font.
	/// </summary>
	public override Vector2 relativeSize
	{
		get
		{
			string[] lines = (text ?? "").Split('\n');
			int longest = 0;
			foreach (string line in lines)
				longest = Math.Max(longest, line.Length);
			return new Vector2(longest * 0.5f, lines.Length);
		}
	}

	// The renderer shows the text without NGUI's encoding symbols: colours ([rrggbb], [rrggbbaa], [-]) and styles ([b], [/url]...).
	public string ScreenText { get { return string.IsNullOrEmpty(text) || !Visible ? null : Regex.Replace(text, @"\[(?:[0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?|-|/?[bisuc]|/?su[bp]|/?url(?:=[^\]]*)?)\]", ""); } }
}

public class UISprite : UIWidget, IScreenText
{
	public UIAtlas atlas;
	public string spriteName = "";
	public bool invert;

	public UIAtlas.Sprite GetAtlasSprite()
	{
		return atlas != null ? atlas.GetSprite(spriteName) : null;
	}

	public string ScreenText { get { return string.IsNullOrEmpty(spriteName) || !Visible ? null : "sprite " + spriteName; } }
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Shader shader;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public Vector4 clipRange;

	public void Refresh()
	{
	}
}

public class UIRoot : MonoBehaviour
{
	int height;

	public Action OnScaleChange;

	/// <summary>
	/// Only raises OnScaleChange when the screen height changes; the transform is never rescaled,
	/// where NGUI's root scales itself to the screen.
	/// </summary>
	void Update()
	{
		if (height == Screen.height)
			return;
		height = Screen.height;
		if (OnScaleChange != null)
			OnScaleChange();
	}
}

public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
	}
}

public class UIViewport : MonoBehaviour
{
	public Transform topLeft, bottomRight;
}

public class UIAtlas : MonoBehaviour
{
	[Serializable]
	public class Sprite
	{
		public string name = "";
		public Rect outer;
	}

	List<Sprite> sprites = new List<Sprite>();
	Material material;
	UIAtlas replacementAtlas;

	public UIAtlas replacement
	{
		get { return replacementAtlas; }
		set { replacementAtlas = value == this ? null : value; }
	}

	public List<Sprite> spriteList { get { return replacementAtlas != null ? replacementAtlas.spriteList : sprites; } }

	public Material spriteMaterial
	{
		get { return replacementAtlas != null ? replacementAtlas.spriteMaterial : material; }
		set
		{
			if (replacementAtlas != null)
				replacementAtlas.spriteMaterial = value;
			else
				material = value;
		}
	}

	public Texture texture { get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; } }

	public Sprite GetSprite(string name)
	{
		return spriteList.Find(s => s.name == name);
	}

	public void MarkAsDirty()
	{
	}
}
