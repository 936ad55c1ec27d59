// What opened the app this time: a push notification's type, a deep link's promo, scene or reward, and a referral.
// The phone delivers them; TrackingComponent reads them for the login event, then Flush forgets them.
// MoreGamesSourceTrigger keeps the other game that sent the player here.
public class DeeplinkComponent : AppComponent
{
	public static string MoreGamesSourceTrigger = string.Empty;

	private static DeeplinkComponent instance;

	public string NotificationType { get; set; }
	public string Promo { get; set; }
	public string Scene { get; set; }
	public string Referal { get; set; }
	public bool HasCurrentReward { get; set; }

	public DeeplinkComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName)
	{
		instance = this;
	}

	public static DeeplinkComponent Instance
	{
		get { return instance ?? (instance = new DeeplinkComponent(string.Empty, string.Empty)); }
	}

	public bool HasNotificationType
	{
		get { return !string.IsNullOrEmpty(NotificationType); }
	}

	public bool HasPromo
	{
		get { return !string.IsNullOrEmpty(Promo); }
	}

	public bool HasScene
	{
		get { return !string.IsNullOrEmpty(Scene); }
	}

	public bool HasReferal
	{
		get { return !string.IsNullOrEmpty(Referal); }
	}

	public void Flush()
	{
		NotificationType = null;
		Promo = null;
		Scene = null;
		Referal = null;
		HasCurrentReward = false;
	}
}
