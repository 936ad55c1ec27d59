using UnityEngine;

// The HUD's experience bar, whose labels and slider GameControlUI and PlayerScore fill, and the level-up banner it shows.
public class PlayerExperienceBar : MonoBehaviour
{
	public UILabel levelLabel;
	public UILabel percentLabel;
	public UILabel expUntilNextLevelLabel;
	public UISlider slider;
	public SliderParticleEffect sliderEffect;
	public LevelupFrictionless levelupFrictionless;

	private void Awake()
	{
		if (sliderEffect == null)
		{
			sliderEffect = GetComponentInChildren<SliderParticleEffect>(true);
		}
		if (levelupFrictionless == null)
		{
			levelupFrictionless = GetComponentInChildren<LevelupFrictionless>(true);
		}
	}
}
