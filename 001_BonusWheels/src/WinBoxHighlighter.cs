/*
 * Draws one reel cell's win highlight. Show turns on a coloured box and may copy the cell's
 * current symbol sprite onto topSymbol; Hide turns it all off and clears the cycling and lock
 * flags, so a hidden box is never left locked. SetTopSymbolAlwaysActive keeps the top symbol up
 * through Hide. The pulse is a ping-pong TweenScale that is added to the box on first use.
 * DoSwapAnimation flips the top symbol to a new sprite and writes that sprite into the reel.
 */
using System.Collections;
using UnityEngine;

// The box over one symbol: a coloured frame, a copy of the symbol drawn above the darkened reels, and a value label.
public class WinBoxHighlighter : MonoBehaviour
{
	public UISprite box;
	public UISprite topSymbol;
	public UILabel label;
	public float swapTime = 0.5f;
	public float pulseTime = 0.5f;

	[HideInInspector]
	public int column;
	[HideInInspector]
	public int row;
	[HideInInspector]
	public bool cycling;
	[HideInInspector]
	public bool locked;
	[HideInInspector]
	public int lockPriority = -1;
	[HideInInspector]
	public bool sticky;

	bool topSymbolAlwaysActive;
	TweenScale pulse;

	public bool IsShown
	{
		get { return box.gameObject.activeSelf; }
	}

	public void Show(Color color, bool showTopSymbol, bool cycle)
	{
		cycling = cycle;
		box.color = color;
		box.gameObject.SetActive(true);
		if (showTopSymbol)
		{
			ShowTopSymbol();
		}
	}

	public void Hide()
	{
		cycling = false;
		locked = false;
		lockPriority = -1;
		box.gameObject.SetActive(false);
		label.gameObject.SetActive(false);
		if (!topSymbolAlwaysActive)
		{
			topSymbol.gameObject.SetActive(false);
		}
	}

	void ShowTopSymbol()
	{
		// Reads the sprite the reel shows at (column, row) at this moment, so column and row must
		// be set before the first show.
		topSymbol.spriteName = MonoSingleton<ReelsManager>.Instance.GetSymbolObject(column, row).sprite.spriteName;
		topSymbol.gameObject.SetActive(true);
	}

	public void SetTopSymbolAlwaysActive(bool active)
	{
		topSymbolAlwaysActive = active;
		if (active)
		{
			ShowTopSymbol();
		}
		else if (!IsShown)
		{
			topSymbol.gameObject.SetActive(false);
		}
	}

	public void SwapTopSprite(string symbol)
	{
		topSymbol.spriteName = symbol;
	}

	public void SetValue(string value)
	{
		label.text = value;
	}

	public void ShowLabel()
	{
		label.gameObject.SetActive(true);
	}

	public void SetTweenScaleFrom(Vector3 from)
	{
		Pulse().from = from;
	}

	public void RestartEffect()
	{
		Pulse().Reset();
		pulse.Play(true);
	}

	TweenScale Pulse()
	{
		// The tween is built only once, and its duration takes pulseTime at that moment, so later
		// changes to pulseTime never reach it.
		if (pulse == null)
		{
			pulse = box.gameObject.AddComponent<TweenScale>();
			pulse.style = UITweener.Style.PingPong;
			pulse.duration = pulseTime;
		}
		return pulse;
	}

	// Flips the symbol over to its new face and leaves the reel showing it.
	public void DoSwapAnimation(string symbol)
	{
		StopAllCoroutines();
		StartCoroutine(Swap(symbol));
	}

	IEnumerator Swap(string symbol)
	{
		ReelSymbol reelSymbol = MonoSingleton<ReelsManager>.Instance.GetSymbolObject(column, row);
		Transform flip = topSymbol.transform;
		topSymbol.spriteName = reelSymbol.sprite.spriteName;
		topSymbol.gameObject.SetActive(true);
		float half = swapTime / 2f;
		for (float time = 0f; time < swapTime; time += Time.deltaTime)
		{
			if (time >= half)
			{
				topSymbol.spriteName = symbol;
				reelSymbol.SetSymbol(symbol);
			}
			// Width falls from 1 to 0 at half time and then rises back, and the face changes while
			// it is edge-on. With swapTime 0.5, time 0.125 gives 0.5 and time 0.375 gives |1 -
			// 1.5| = 0.5.
			flip.localScale = new Vector3(Mathf.Abs(1f - time / half), 1f, 1f);
			yield return null;
		}
		// Repeated after the loop because one long frame, or a swapTime of 0, can end the loop
		// before time reaches half.
		topSymbol.spriteName = symbol;
		reelSymbol.SetSymbol(symbol);
		flip.localScale = Vector3.one;
		if (!IsShown && !topSymbolAlwaysActive)
		{
			topSymbol.gameObject.SetActive(false);
		}
	}
}
