/*
 * updateUI shows the current jackpot's multiplier and total; "#.#" turns 2.5 into "x2.5" and 2
 * into "x2".
 */
using UnityEngine;
using FeatureDeclarations;

public class JackpotMultiplierManager : MonoBehaviour {

	public UILabel multiplierLabel;
	public UILabel jackpotAmountLabel;
	public TweenScale scaleTween;

	public void updateUI()
	{
		multiplierLabel.text = "x" + Game.currentJackpot.BetMultiplier.ToString("#.#");
		jackpotAmountLabel.text = Game.currentJackpot.TotalText;
	}
	
}
