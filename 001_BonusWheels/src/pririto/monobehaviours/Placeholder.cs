// Imported by SlotsAppRaterComponent, which uses nothing from it.
namespace pririto.monobehaviours
{
	internal class Placeholder
	{
	}
}
