// The state of the player's subscription.
public enum SubscriptionStatus
{
	User_Subscribed
}
