using pririto.storage;

// A tier of a game event: reached when the event's currency of the tier reaches its target; pays its credits once.
// extraParam is the tier's requirement: the least a round must win for a big-wins tier, the target otherwise.
public class GameEventReward
{
	public enum Completion
	{
		InProgress,
		Completed
	}

	public string name;
	public string currency;
	public decimal softCurrencyTarget;
	public decimal extraParam;
	public decimal credits;
	public Completion completion = Completion.InProgress;

	public GameEventReward(JsonDictionary data, string defaultCurrency)
	{
		name = data.getString("name", string.Empty);
		currency = data.getString("currency", defaultCurrency);
		softCurrencyTarget = data.getDecimal("target", 0);
		extraParam = data.getDecimal("param", softCurrencyTarget);
		credits = data.getDecimal("credits", 0);
	}
}
