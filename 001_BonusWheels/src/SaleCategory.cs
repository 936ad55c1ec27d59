// The kind of sale drawn for the player; the values are the slots of the hacked sale progression.
public enum SaleCategory
{
	Reminder = 1,
	TimedSale = 2,
	Subscription = 4
}
