// The root object under which the connectionless popup windows live.
public class Monolith : MonoSingleton<Monolith>
{
	void Awake()
	{
		CacheInstance();
	}
}
