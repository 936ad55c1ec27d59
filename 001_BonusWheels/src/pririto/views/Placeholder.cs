// Imported by SlotsAppRaterComponent, which uses nothing from it.
namespace pririto.views
{
	internal class Placeholder
	{
	}
}
