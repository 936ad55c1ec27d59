// Imported by SlotsAppRaterComponent, which uses nothing from it.
namespace RestKit
{
	internal class Placeholder
	{
	}
}
