namespace pririto.unityclient
{
	// SocialManager imports this namespace and uses nothing from it.
	internal static class UnityClientNamespace
	{
	}
}
