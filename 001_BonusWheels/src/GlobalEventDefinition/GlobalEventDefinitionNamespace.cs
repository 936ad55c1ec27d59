namespace GlobalEventDefinition
{
	// HighRollerManager imports this namespace and uses nothing from it.
	internal static class GlobalEventDefinitionNamespace
	{
	}
}
