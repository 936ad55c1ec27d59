// Imported by TrackingComponent and SlotsAppRaterComponent, which use nothing from it.
namespace pririto.common
{
	internal class Placeholder
	{
	}
}
