using pririto.data;

/// <summary>
/// What the app components reach under the name App. Its App class has the same name as their App field, so a
/// component's static code reaches the services through the class (App.Tracker in TrackingComponent.TrackSession)
/// and its instance code through the field (this.App.Configuration in AdsComponent).
/// </summary>
public class AppServices
{
	public class App
	{
		public static Player Player
		{
			get { return global::App.Player; }
		}

		public static Tracker Tracker
		{
			get { return global::App.Tracker; }
		}

		public static Storage Storage
		{
			get { return global::App.Storage; }
		}

		public Configuration Configuration
		{
			get { return global::App.Configuration; }
		}
	}
}
