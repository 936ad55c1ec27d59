using UnityEngine;

// One wedge of the bonus wheel: its prize in the grade's colours, the wheel's turn that brings it under the pointer
// (angle) and the highlight's turn that covers it (highlightAngle).
public class WheelWedgeData : MonoBehaviour
{
	public UILabel valueLabel;
	public UISprite wedgeSprite;
	public UISprite frameSprite;
	public float angle;
	public float highlightAngle;

	public void SetWedge(float value, string uniqueName, Color textColor, Color effectColor, Color wedgeColor, Color frameColor, float angle, float highlightAngle, string format)
	{
		valueLabel.text = string.Format(format, value);
		valueLabel.color = textColor;
		valueLabel.effectColor = effectColor;
		wedgeSprite.color = wedgeColor;
		frameSprite.color = frameColor;
		this.angle = angle;
		this.highlightAngle = highlightAngle;
	}
}
