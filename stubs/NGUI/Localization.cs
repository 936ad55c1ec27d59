// Stand-in for the NGUI widget plugin: Localization (strings by key from Resources/Localization/<language>.txt, the
// currency token replaced) and UILocalize.
using System.Collections.Generic;
using UnityEngine;

public class Localization
{
	static Localization current;

	Dictionary<string, string> strings;
	string language = "en";

	// The game's texts name its currency by this token; the file's "currency" key gives the word shown.
	const string CurrencyToken = "#currency";

	/// <summary>
	/// A plain object here; NGUI's Localization is a component that instance finds in the scene or
	/// creates.
	/// </summary>
	public static Localization instance
	{
		get
		{
			if (current == null)
				current = new Localization();
			return current;
		}
	}

	public string currentLanguage
	{
		get { return language; }
		// Only clears the cache, so labels already shown keep their text; NGUI reloads the
		// language and broadcasts OnLocalize to refresh them.
		set
		{
			language = value;
			strings = null;
		}
	}

	public string Get(string key, string fallback = null, bool warnIfMissing = true)
	{
		if (strings == null)
		{
			strings = new Dictionary<string, string>();
			TextAsset file = Resources.Load<TextAsset>("Localization/" + language);
			if (file != null)
				foreach (string line in file.text.Split('\n'))
				{
					int eq = line.IndexOf('=');
					if (eq > 0 && !line.TrimStart().StartsWith("//"))
						strings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimStart().TrimEnd('\r').Replace("\\n", "\n");
				}
		}
		string value;
		if (key == null || !strings.TryGetValue(key, out value))
			value = string.IsNullOrEmpty(fallback) ? key : fallback;
		return value != null && value.Contains(CurrencyToken) ? value.Replace(CurrencyToken, Get("currency")) : value;
	}

	public static string Localize(string key, string fallback = null, bool warnIfMissing = true)
	{
		return instance.Get(key, fallback, warnIfMissing);
	}
}

public class UILocalize : MonoBehaviour
{
	public string key = "";
	public string[] keyParams;

	void OnEnable()
	{
		Localize();
	}

	public void Localize()
	{
		if (string.IsNullOrEmpty(key))
			return;
		UIWidget w = GetComponent<UIWidget>();
		UILabel label = w as UILabel;
		UISprite sprite = w as UISprite;
		string value = Localization.Localize(key, label != null ? label.text : sprite != null ? sprite.spriteName : null);
		if (keyParams != null && keyParams.Length > 0)
			value = string.Format(value, keyParams);
		updateLabel(ref label, ref sprite, value);
	}

	public void updateLabel(ref UILabel label, ref UISprite sprite, string value)
	{
		if (label != null)
			label.text = value;
		else if (sprite != null)
			sprite.spriteName = value;
	}
}
