/*
 * At start, loads a texture from Resources into the assigned UITexture: one image when bonuses are
 * collected through the bonus wheel, another for any other collect type.
 */
using UnityEngine;

public class SetTextureBasedOnGame : MonoBehaviour 
{	
	public UITexture texture; 
	string ladyLuckOBA = "textures/graphic-ladyluck_OBA-512";
	string ladyLuckSLR = "textures/graphic-ladyluck_SLR-512";
	string ladyLuck = "textures/graphic_ladyluck-lg";
	
	void Start()
	{
		SetTexture();
	}
	
	void SetTexture()
	{
		if(App.Configuration.appConfig.bonusCollectType == ApplicationConfig.BonusCollectType.BonusWheel)
		{
			texture.mainTexture = Resources.Load<Texture>(ladyLuck);
			return;
		}

		texture.mainTexture = Resources.Load<Texture>(ladyLuckSLR);

	}
}
