// Stand-in for the Unity engine: the UnityEngine.UI namespace, which five files import and use nothing from.
namespace UnityEngine.UI
{
	internal class Placeholder
	{
	}
}
