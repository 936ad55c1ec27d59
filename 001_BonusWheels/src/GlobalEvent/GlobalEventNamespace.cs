namespace GlobalEvent
{
	// HighRollerManager imports this namespace and uses nothing from it.
	internal static class GlobalEventNamespace
	{
	}
}
