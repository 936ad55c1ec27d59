// Imported by SetProfileImage, which uses nothing from it.
namespace pririto.utils
{
	internal class Placeholder
	{
	}
}
