namespace com.pririto.client
{
	// SocialManager imports this namespace and uses nothing from it.
	internal static class ClientNamespace
	{
	}
}
