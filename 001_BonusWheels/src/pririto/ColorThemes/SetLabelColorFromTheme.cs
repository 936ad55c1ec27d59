/*
 * In Awake, outside the lobby, sets this label's text and effect colours from the current level's
 * button or reel colour, each scaled by its own multiplier.
 */
using UnityEngine;

namespace pririto.ColorThemes
{
	public class SetLabelColorFromTheme : MonoBehaviour
	{	
		public ColorTheme fontColor;
		public bool applyFontColor = true;
		public float fontColorMultiply = 1f;
		public bool applyEffectColor = true;
		public ColorTheme effectColor = ColorTheme.BackgroundColor;
		public float effectColorMultiply = 1f;
		
		public void Awake()
		{
			// In the lobby no level colours are applied, so the label keeps its authored colours.
			if(Game.currentScene == GameState.Lobby)
			{
				return;
			}

			UILabel uiLabel = gameObject.GetComponent(typeof(UILabel)) as UILabel;
			Color color;
			if(applyFontColor)
			{
				// Only the button and reel themes are matched; any other choice, including the
				// default BackgroundColor effect theme, gives magenta.
				if (fontColor == ColorTheme.MachineButtonColor)
					color = LevelManager.CurrentLevel.buttons;
				else if(fontColor == ColorTheme.ReelColor)
					color = LevelManager.CurrentLevel.reelsBG;
				else
					color = Color.magenta;
					
				// The three-argument Color sets alpha to 1, so theme alpha is dropped for both
				// text and effect.
				uiLabel.color = new Color(color.r * fontColorMultiply, color.g * fontColorMultiply, color.b * fontColorMultiply);
			}
			
			if(applyEffectColor)
			{
				if (effectColor == ColorTheme.MachineButtonColor)
					color = LevelManager.CurrentLevel.buttons;
				else if(effectColor == ColorTheme.ReelColor)
					color = LevelManager.CurrentLevel.reelsBG;
				else
					color = Color.magenta;
				uiLabel.effectColor = new Color(color.r * effectColorMultiply, color.g * effectColorMultiply, color.b * effectColorMultiply);	
			}
		}
	}
}
