/*
 * Applies its ambient color while enabled and restores whatever color was active when it was
 * enabled.
 */
using UnityEngine;

public class ChangeAmbientLightWhileActive : MonoBehaviour
{
	public Color ambientLight = Color.grey;
	private Color previousColor = new Color();

	void OnEnable()
	{
		previousColor = RenderSettings.ambientLight;
		RenderSettings.ambientLight = ambientLight;
	}

	void OnDisable()
	{
		RenderSettings.ambientLight = previousColor;
	}
}
