using UnityEngine;

namespace ReelFX
{
	// A symbol drawn over a reel with a glow behind it, each part hidden on its own.
	public class ReelFXTypeSymbolEffect : ReelFXType
	{
		public UISprite symbol;
		public GameObject background;

		public void Show(string spriteName, bool withBackground)
		{
			Play();
			symbol.spriteName = spriteName;
			symbol.gameObject.SetActive(true);
			if (withBackground)
			{
				background.SetActive(true);
			}
		}

		public void HideSymbol()
		{
			symbol.gameObject.SetActive(false);
			if (!background.activeSelf)
			{
				Stop();
			}
		}

		public void HideBackground()
		{
			background.SetActive(false);
			if (!symbol.gameObject.activeSelf)
			{
				Stop();
			}
		}
	}
}
