using UnityEngine;

// A button in the game's colour theme: its style picks the theme's fill and text colours; None keeps its own.
public class NiceButton : MonoBehaviour
{
	public enum ButtonStyle
	{
		None,
		Default,
		Secondary,
		Important
	}

	public ButtonStyle buttonStyle = ButtonStyle.Default;
	public UILabel label;
	public UISprite background;

	public void UpdateColorTheme()
	{
		GameColorTheme theme = GameColorTheme.currentGameColorTheme;
		if (buttonStyle == ButtonStyle.None || theme == null)
		{
			return;
		}
		GameColorTheme.GameColorThemeSettings setting = buttonStyle == ButtonStyle.Default ? GameColorTheme.GameColorThemeSettings.ButtonDefault
			: buttonStyle == ButtonStyle.Secondary ? GameColorTheme.GameColorThemeSettings.ButtonSecondary : GameColorTheme.GameColorThemeSettings.ButtonImportant;
		background.color = theme.GetColor(setting);
		label.color = theme.GetTextEffectColor(setting);
		label.effectColor = theme.GetTextEffectColor(setting, true);
	}
}
