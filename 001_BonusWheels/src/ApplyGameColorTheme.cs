using UnityEngine;

// Colours this object's widget with one colour of the game's colour theme.
public class ApplyGameColorTheme : MonoBehaviour
{
	public GameColorTheme.GameColorThemeSettings applyColor;

	public void ApplyColorTheme()
	{
		UIWidget widget = GetComponent<UIWidget>();
		GameColorTheme theme = GameColorTheme.currentGameColorTheme;
		if (widget != null && theme != null && applyColor != GameColorTheme.GameColorThemeSettings.None)
		{
			widget.color = theme.GetColor(applyColor);
		}
	}
}
