// Imported by the tracking, update prompt, rater and leaderboards components, which use nothing from it.
namespace pririto.enums
{
	internal class Placeholder
	{
	}
}
