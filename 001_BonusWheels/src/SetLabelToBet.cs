/*
 * Every frame, writes the selected bet into the label with prefix and suffix text. It shows either
 * the bet level itself or, when multiplied bets are shown, the machine's play price for that
 * level.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class SetLabelToBet : MonoBehaviour 
{
	public bool useLocalization = false;
	private UILabel label;
	public string prependWithText = string.Empty;
	public string appendWithText = string.Empty;
	public string prependKey = string.Empty;
	
	void Awake()
	{
		label = GetComponent<UILabel>();
	}

	// Update is called once per frame
	void Update () 
	{
		// Without localization the prefix is the literal prependWithText; with it, prependKey is
		// localized instead and prependWithText is not used.
		if(!useLocalization)
			label.text = prependWithText + (BetControls.Instance.displayMultipliedBets ? SlotsEngine.Instance.machine.PlayPriceForBetLevel(SlotsEngine.betLevelSelection) : SlotsEngine.betLevelSelection).ToString(Game.numberFormatInt) + appendWithText;
		else
			label.text = Localization.Localize(prependKey) + (BetControls.Instance.displayMultipliedBets ? SlotsEngine.Instance.machine.PlayPriceForBetLevel(SlotsEngine.betLevelSelection) : SlotsEngine.betLevelSelection).ToString(Game.numberFormatInt) + appendWithText;
	}
}
