using System.Globalization;

// One step of the big win's crescendo, from the bigWinCrescendoData text: the word shown, the credits the win must
// reach (its multiplier times the credits of the cheapest credit package), how long the count takes, and its colour.
public class BigWinCrescendoItem
{
	public string word;
	public decimal creditThreshold;
	public float animationTime;
	public string localizationKey;
	public string color;

	public BigWinCrescendoItem(string word, string multiplier, decimal packageCredits, string animationTime, string localizationKey, string color)
	{
		this.word = word;
		creditThreshold = decimal.Parse(multiplier, NumberStyles.Float, CultureInfo.InvariantCulture) * packageCredits;
		this.animationTime = float.Parse(animationTime, CultureInfo.InvariantCulture);
		this.localizationKey = localizationKey;
		this.color = color;
	}
}
