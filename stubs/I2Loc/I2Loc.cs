// Stand-in for the I2 Localization plugin: its namespace, which the game imports but takes nothing from.
namespace I2.Loc
{
	static class Placeholder
	{
	}
}
