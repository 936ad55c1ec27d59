/*
 * On every enable, shows the localized name of the current level. When set to OnlyIfNotEnglish and
 * the language is English, it blanks the label instead.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class SetLabelToLocalizedMachineName : MonoBehaviour
{
	/// <summary>
	/// if Always is selected, machine name are always localized
	///
	/// if OnlyIfNotEnglish is selected - machine names are only localized if the user is not on English
	/// </summary>
	public LocalizeOption whenToLocalize = LocalizeOption.OnlyIfNotEnglish;

	void OnEnable()
	{
		UILabel label = GetComponent<UILabel>();
		// The blank label lets an English name shown elsewhere stand alone, since localizing an
		// English name adds nothing.
		if(whenToLocalize == LocalizeOption.OnlyIfNotEnglish && Localization.instance.currentLanguage == "en")
		{
			label.text = string.Empty;
			return;
		}
		label.text = Localization.Localize(LevelManager.currentLevelName);
	}

	public enum LocalizeOption
	{
		Always = 0,
		OnlyIfNotEnglish = 1,
	}
}
