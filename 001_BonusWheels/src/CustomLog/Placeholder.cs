// Imported by VipFridayGift, which uses nothing from it.
namespace CustomLog
{
	internal class Placeholder
	{
	}
}
