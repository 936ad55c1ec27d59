// The player's store subscription: none until a subscription sale is bought.
public class SubscriptionHandler : DefaultHandler<SubscriptionHandler>
{
	public class Subscription
	{
		public SubscriptionStatus Status;
	}

	public Subscription CurrentSubscription { get; set; }
}
