// Stand-in for the EasyFont plugin: a 3D text mesh holding its text and colours.
using UnityEngine;
using UnityEngine.StandIn;

public class EasyFontTextMesh : MonoBehaviour, IScreenText
{
	public string Text { get; set; } = "";
	public Color FontColorTop { get; set; } = Color.white;
	public Color FontColorBottom { get; set; } = Color.white;
	public Color OutlineColor { get; set; } = Color.black;

	string IScreenText.ScreenText => Text;

	public void SetColor(Color color)
	{
		FontColorTop = color;
		FontColorBottom = color;
	}
}
