/*
 * On enable, finds the first entry whose game matches SlotsApp.game and points the attached
 * UILocalize at that entry's key and parameters, writing the formatted default text first. keys,
 * defaultText and keyParams are read at the same index as GameNames, so each must be at least as
 * long.
 */
using System;
using UnityEngine;

public class UILocalizeBasedOnGame : MonoBehaviour 
{
	public GlobalGameNames.GameNames [] GameNames;
	public String [] keys;
	public String [] defaultText;
	public String [] keyParams;

    void OnEnable()
    {
		for(int x = 0, max = GameNames.Length; x < max; ++x)
        {
			if(GameNames[x]  == SlotsApp.game)
			{
				if(String.IsNullOrEmpty(keys[x]))
				{
					// An empty key ends the search, so later entries for the same game are
					// ignored.
					break;
				}

	            UILocalize local = GetComponent<UILocalize>();
				// Parameters are split on '|': "10|20" becomes ["10", "20"]. A null or empty
				// keyParams array gives null.
				string[] keyParamsArray = keyParams == null || keyParams.Length == 0 ? null : keyParams[x].Contains("|") ? keyParams[x].Split('|') : new string[] { keyParams[x] };
				
	            // Lets backup the defaultText object
				if(!String.IsNullOrEmpty(defaultText[x]))
				{
					updateDefaultString(local, defaultText[x], keyParamsArray);
				}

                local.key = keys[x];
                local.keyParams = keyParamsArray;

				// Kind of confusing but, Localization.Localized isn't set at this time yet.
				// local.Localize(); will force it to localize. ( Piggy backs off of Localization.completed and will localize after Localization.Localized is set )
				local.Localize();

	            break;
			}
        }
    }

	/// <summary>
	/// Formats the default text with the parameters before UILocalize.updateLabel writes it: "Win
	/// {0}" with ["10"] gives "Win 10".
	/// </summary>
	void updateDefaultString(UILocalize instance, string defaultString, string[] stringParams)
	{
		UIWidget newWidget = GetComponent<UIWidget>();
		UILabel lbl = newWidget as UILabel;
		UISprite spr = newWidget as UISprite;

		if(stringParams != null)
		{
			defaultString = string.Format(defaultString, stringParams);
		}

		instance.updateLabel(ref lbl, ref spr, defaultString);
	}
}
