/*
 * Shows one reel symbol's sprite. SetSymbol changes the sprite only when the name differs, then
 * dispatches OnSymbolChanged. BlinkSymbol runs a coroutine that alternates the alpha, and
 * StopBlinkingSymbols cancels it and restores full alpha.
 */
using System.Collections;
using UnityEngine;

public class ReelSymbol : MonoBehaviour
{
	public UISprite sprite;
	public float blinkTime = 0.25f;
	public int blinkCount = 3;

	Coroutine blinking;

	public void SetSymbol(string symbol)
	{
		if (sprite.spriteName == symbol)
		{
			return;
		}
		sprite.spriteName = symbol;
		this.DispatchEvent("OnSymbolChanged");
	}

	public void BlinkSymbol()
	{
		StopBlinkingSymbols();
		blinking = StartCoroutine(Blink());
	}

	public void StopBlinkingSymbols()
	{
		if (blinking != null)
		{
			StopCoroutine(blinking);
			blinking = null;
		}
		sprite.alpha = 1f;
	}

	IEnumerator Blink()
	{
		// With blinkCount 3 and blinkTime 0.25, six steps take 1.5 seconds and end at alpha 1.
		for (int i = 0; i < blinkCount * 2; i++)
		{
			sprite.alpha = i % 2 == 0 ? 0.3f : 1f;
			yield return new WaitForSeconds(blinkTime);
		}
		blinking = null;
	}
}
